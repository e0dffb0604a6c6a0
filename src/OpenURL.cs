using System;
using System.Collections.Generic;
using UnityEngine;

public class OpenURL : MonoBehaviour
{
	[Serializable]
	public class UrlOverrided
	{
		public ESupport support = ESupport.Win;
		public string url = string.Empty;
	}
	public enum ESupport
	{
		Android,
		iOS,
		Win,
		Mac,
	}

	public string url = string.Empty;
	public List<UrlOverrided> urlsOverrided = new List<UrlOverrided>();

	public void OnOpenURL()
	{
		Application.OpenURL(GetUrl());
	}

	private string GetUrl()
	{
		UrlOverrided urlOverrided = null;
#if UNITY_ANDROID
		urlOverrided = urlsOverrided.Find(x => x.support == ESupport.Android);
#elif UNITY_IOS
		urlOverrided = urlsOverrided.Find(x => x.support == ESupport.iOS);
#elif UNITY_STANDALONE_WIN
		urlOverrided = urlsOverrided.Find(x => x.support == ESupport.Win);
#else
		urlOverrided = urlsOverrided.Find(x => x.support == ESupport.Mac);
#endif
		if (urlOverrided != null && !string.IsNullOrEmpty(urlOverrided.url))
		{
			return LocalizationManager.Localize(urlOverrided.url);
		}
		return LocalizationManager.Localize(url);
	}
}
