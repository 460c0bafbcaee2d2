/*
 * Native ad kinds. CustomTemplate is the only member, so its value is zero.
 */
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api {
  public enum NativeAdType {
    CustomTemplate,
  }
}
