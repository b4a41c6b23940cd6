using System;
using UnityEngine;

/// <summary>
/// Basic non-enhanced version of Readme, to filter from build.
/// </summary>
public class ReadmeLite : ScriptableObject
{
	public Texture2D icon;
	public string title;
	/// <summary>
	/// Each section has a heading, body text, and an optional link label and URL.
	/// </summary>
	public SectionLite[] sections;
	public bool loadedLayout;

	[Serializable]
	public class SectionLite
	{
		public string heading, text, linkText, url;
	}
}
