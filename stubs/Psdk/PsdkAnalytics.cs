// Part of the publisher SDK stand-in: lets the game build and run without the real SDK.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace TabTale.Plugins.PSDK
{
    public class PsdkAnalytics
    {
        private string mPendingDecisionPoint;

        /// <summary>
        /// Prints the event as "[PSDK] LogEvent name {key=value, key=value}" in insertion order.
        /// </summary>
        public void LogEvent(string eventName, Dictionary<string, object> parameters)
        {
            var line = new StringBuilder("[PSDK] LogEvent ");
            line.Append(eventName).Append(" {");
            if (parameters != null)
            {
                bool isFirst = true;
                foreach (KeyValuePair<string, object> parameter in parameters)
                {
                    if (!isFirst)
                    {
                        line.Append(", ");
                    }

                    isFirst = false;
                    line.Append(parameter.Key).Append('=').Append(FormatValue(parameter.Value));
                }
            }

            line.Append('}');
            Console.WriteLine(line.ToString());
        }

        /// <summary>
        /// Only the latest request is kept. The host answers it through
        /// PsdkStandIn.AnswerEngagement.
        /// </summary>
        public void RequestEngagement(string decisionPoint, Dictionary<string, object> parameters)
        {
            Console.WriteLine("[PSDK] RequestEngagement " + decisionPoint);
            mPendingDecisionPoint = decisionPoint;
        }

        internal void AnswerEngagement(Dictionary<string, object> parameters)
        {
            if (mPendingDecisionPoint == null)
            {
                return;
            }

            string decisionPoint = mPendingDecisionPoint;
            // Cleared first so a handler may make a new request.
            mPendingDecisionPoint = null;
            var response = new Dictionary<string, object>();
            if (parameters != null)
            {
                response.Add("parameters", parameters);
            }

            Console.WriteLine("[PSDK] AnswerEngagement " + decisionPoint);
            PsdkSingleton<PsdkEventSystem>.Instance.NotifyRequestEngagementComplete(decisionPoint, response);
        }

        private static string FormatValue(object value)
        {
            if (value == null)
            {
                return "null";
            }

            if (value is bool)
            {
                return (bool)value ? "true" : "false";
            }

            IFormattable formattable = value as IFormattable;
            if (formattable != null)
            {
                return formattable.ToString(null, CultureInfo.InvariantCulture);
            }

            return value.ToString();
        }
    }
}
