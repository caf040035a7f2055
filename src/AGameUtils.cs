/*
 * Sends the player out of the game through Application.OpenURL: two market: store links and a
 * mailto link with a fixed Feedback subject, each built from the public static fields, which
 * callers may change.
 */
using UnityEngine;

/// <summary>
/// Opens the store pages and the feedback mail.
/// </summary>
public class AGameUtils
{
	public static string moreAppsURL = "market://search?q=pub:Developer";
	public static string rateUsURL = "market://details?id=com.developer.game";
	public static string feedbackMail = "feedback@example.com";

	public static void moreAppsLink()
	{
		Application.OpenURL(moreAppsURL);
	}

	public static void rateUsLink()
	{
		Application.OpenURL(rateUsURL);
	}

	public static void SendFeedbackMail()
	{
		Application.OpenURL("mailto:" + feedbackMail + "?subject=Feedback");
	}
}
