// Stand-in for the Java plugin class com.lannelia.getuniqueid.UniqueID: no advertising id here, so the game makes its own.
namespace com.lannelia.getuniqueid
{
    public static class UniqueID
    {
        public static string getAdvertisersID(object context, string target, string funcName)
        {
            return string.Empty;
        }
    }
}
