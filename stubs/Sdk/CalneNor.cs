// Stand-in for the vendor SDK's CalneNor.CalneNor: the singleton (made on first use) where the ad SDK reports a reward video's result.
namespace CalneNor
{
    public class CalneNor
    {
        static CalneNor s_instance;

        public string currentGetFreeKey = "";
        public string getFreeFailed = "GET_FREE_FAILED";

        public static CalneNor instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = new CalneNor();
                }
                return s_instance;
            }
        }
    }
}
