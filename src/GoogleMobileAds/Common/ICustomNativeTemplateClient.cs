/*
 * Contract for a custom native template ad: assets are read by name as text or image bytes, and
 * clicks and impressions are reported.
 */
using System.Collections.Generic;

namespace GoogleMobileAds.Common {
  public interface ICustomNativeTemplateClient {
    string GetTemplateId();

    byte[] GetImageByteArray(string key);

    List<string> GetAvailableAssetNames();

    string GetText(string key);

    void PerformClick(string assetName);

    void RecordImpression();
  }
}
