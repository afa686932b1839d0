/*
 * Fixed UI heights: banner 150, notch 60.
 */
namespace DANGO
{
    public static class Config
    {
        public static float BannerHeight = 150;
        public static float NotchHeight = 60;
    }
}
