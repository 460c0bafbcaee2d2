/*
 * Downloads a video page's HTML, pulls percent-encoded stream URLs from its embedded stream list,
 * and keeps MP4 ones in linkMp4 before setting isready. Extractor runs synchronously on the
 * caller's thread. If the download or parsing throws, isready stays false and linkMp4 stays empty.
 * The certificate callback is installed before each download and decides which TLS chain errors
 * are tolerated.
 */
using UnityEngine;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Generic;
using System;
using System.Net.NetworkInformation;
using System.Linq;
using System.Text.RegularExpressions;

public class YoutubeUrl : MonoBehaviour {

	public bool isready = false;
	int counter = 0;
	public List<string> linkMp4 = new List<string>();
	public List<string> linkMp4Title = new List<string>();
	string lasturl = string.Empty;
	/// <summary>
	/// Calling again with the same url increments counter, and a new url resets it to zero. The
	/// list is cleared first, so results from different calls never mix.
	/// </summary>
	public void Extractor(string url) {

		if (lasturl != url) {
			lasturl = url;
			counter = 0;
		}
		else {
			counter++;
		}
		this.isready = false;
		this.linkMp4.Clear();
		string html = string.Empty;
		using (WebClient web = new WebClient()) {
			// ServicePointManager holds this callback for the whole process, so it also governs
			// every later HTTPS request made through it.
			ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(MyRemoteCertificateValidationCallback);
			web.Headers.Add("User-Agent", "Mozilla/5.0");
			html += web.DownloadString(url);
		}
		Regex regex = new Regex("url=(.*?tags=\\\\u0026)", RegexOptions.Multiline);
		{
			foreach (Group match in regex.Match(html).Groups) {
				String[] values = Regex.Split(match.ToString().Replace("\\u0026", " &"), ",?url=");
				foreach (String val in values.Skip(1)) {
					string Url = val.Split(' ')[0].Split(',')[0];
					Url = Uri.UnescapeDataString(Url);
					string checkUrl = Uri.UnescapeDataString(val).ToLower();
					// Requires a katagoriLink component on the same GameObject, and its isparent
					// flag picks the branch.
					if (this.gameObject.GetComponent<katagoriLink>().isparent)
					{
						if (checkUrl.Contains("mime=video/mp4"))
						{
							this.linkMp4.Add(Url);
							Regex itagregex = new Regex(@"(itag=)(.*?)(&)");
							Match itagmatch = itagregex.Match(Url);
							// An itag=22& tag gives 22, graded Sangat Bagus, while itag=18& gives
							// Bagus. With no match, v stays 0, the lowest grade. Every branch
							// stops this group's scan after its first MP4 link.
							Int32.TryParse(itagmatch.Groups[2].ToString(), out int v);
							string ql = "Kurang Bagus";
							if (v > 17 && v < 20) {
								ql = "Bagus";
								this.linkMp4.Add(Url);
								break;
							}
							else if (v >= 20) {
								ql = "Sangat Bagus";
								this.linkMp4.Add(Url);
								break;
							}
							else {
								this.linkMp4.Add(Url);
								break;
							}
						}
					}
					else
					{
						if (checkUrl.Contains("mime=video/mp4"))
						{
							this.linkMp4.Add(Url);
							Regex itagregex = new Regex(@"(itag=)(.*?)(&)");
							Match itagmatch = itagregex.Match(Url);
							Int32.TryParse(itagmatch.Groups[2].ToString(), out int v);
							string ql = "Kurang Bagus";
							if (v > 17 && v < 20)
							{
								ql = "Bagus";
								this.linkMp4.Add(Url);
								break;
							}
							else if (v >= 20)
							{
								ql = "Sangat Bagus";
								this.linkMp4.Add(Url);
								break;
							}
							else
							{
								this.linkMp4.Add(Url);
								break;
							}
						}
					}
				}
			}
		}
		this.isready = true;
	}
	/// <summary>
	/// Chain errors pass only when every status is NoError or RevocationStatusUnknown.
	/// </summary>
	public bool MyRemoteCertificateValidationCallback(System.Object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors) {
		bool isOk = true;
		// A missing certificate or a host name that does not match is never accepted.
		if ((sslPolicyErrors & ~SslPolicyErrors.RemoteCertificateChainErrors) != SslPolicyErrors.None) {
			return false;
		}
		// If there are errors in the certificate chain, look at each error to determine the cause.
		if (sslPolicyErrors != SslPolicyErrors.None) {
			if (chain == null || chain.ChainStatus.Length == 0) {
				return false;
			}
			for (int i = 0; i < chain.ChainStatus.Length; i++) {
				if (chain.ChainStatus[i].Status == X509ChainStatusFlags.RevocationStatusUnknown
					|| chain.ChainStatus[i].Status == X509ChainStatusFlags.NoError) {
					continue;
				}
				isOk = false;
				break;
			}
		}
		return isOk;
	}
}
