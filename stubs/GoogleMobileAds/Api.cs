/*
 * Stand-in for the Google Mobile Ads plug-in (an ad service, not rebuilt): the types that the
 * app's ad interfaces name, with no members, since nothing calls them.
 */
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest { }
    public class AdFailedToLoadEventArgs : EventArgs { }
    public class CustomNativeEventArgs : EventArgs { }
}
