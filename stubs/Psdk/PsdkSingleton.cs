// Part of the publisher SDK stand-in: lets the game build and run without the real SDK.
namespace TabTale.Plugins.PSDK
{
    public static class PsdkSingleton<T> where T : class, new()
    {
        private static T smInstance;

        public static T Instance
        {
            get
            {
                if (smInstance == null)
                {
                    smInstance = new T();
                }

                return smInstance;
            }
        }
    }
}
