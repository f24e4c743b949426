// Part of the Unity engine stand-in: console logging in place of Unity's console window.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        private static readonly string[] DISPATCH_FRAME_MARKERS =
        {
            "System.Reflection.",
            "InvokeStub_",
            "UnityEngine.ScriptMethods.",
            "UnityEngine.CoroutineScheduler.",
            "UnityEngine.EngineLoop.",
        };

        public static void Log(object message)
        {
            Write("[Debug] ", message);
        }

        public static void Log(object message, Object context)
        {
            Write("[Debug] ", message);
        }

        public static void LogWarning(object message)
        {
            Write("[Warning] ", message);
        }

        public static void LogWarning(object message, Object context)
        {
            Write("[Warning] ", message);
        }

        public static void LogError(object message)
        {
            Write("[Error] ", message);
        }

        public static void LogError(object message, Object context)
        {
            Write("[Error] ", message);
        }

        /// <summary>
        /// Prints "[Error] TypeName: message" and then the stack trace, the way Unity's console
        /// shows an exception.
        /// </summary>
        public static void LogException(Exception exception)
        {
            if (exception == null)
            {
                Write("[Error] ", null);
                return;
            }

            Write("[Error] ", exception.GetType().Name + ": " + exception.Message);
            if (string.IsNullOrEmpty(exception.StackTrace))
            {
                return;
            }

            foreach (string line in exception.StackTrace.Split('\n'))
            {
                if (IsEngineDispatchFrame(line))
                {
                    break;
                }

                Console.Out.WriteLine(line.TrimEnd('\r'));
            }
        }

        /// <summary>
        /// The frames from where the engine called into the game downwards say nothing about the
        /// game, so the trace stops there.
        /// </summary>
        private static bool IsEngineDispatchFrame(string line)
        {
            foreach (string marker in DISPATCH_FRAME_MARKERS)
            {
                if (line.Contains(marker))
                {
                    return true;
                }
            }

            return false;
        }

        public static void LogException(Exception exception, Object context)
        {
            LogException(exception);
        }

        private static void Write(string prefix, object message)
        {
            // Unity prints a null message as "Null".
            string text = message == null ? "Null" : message.ToString();
            Console.Out.WriteLine(prefix + text);
        }
    }
}
