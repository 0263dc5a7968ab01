using UnityEngine;


namespace Pelnelin
{
    public static class ShareAndRate
    {
        public static void GoToAppPage(string iosAppId, string androidPackageName)
        {
            Application.OpenURL("market://details?id=" + androidPackageName);
        }
    }
}
