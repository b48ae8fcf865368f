// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): the empty types that ClientInterfaces.cs names.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest { }
    public class AdFailedToLoadEventArgs : EventArgs { }
    public class CustomNativeEventArgs : EventArgs { }
}
