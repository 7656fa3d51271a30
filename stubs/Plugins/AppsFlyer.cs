// Stands in for the AppsFlyer attribution plug-in: with no attribution server, every install is organic.
using UnityEngine;

public static class AppsFlyer
{
	public static string CustomerUserID { get; private set; }

	public static void loadConversionData(string objectName, string callbackMethod, string errorMethod)
	{
		GameObject target = GameObject.Find(objectName);
		if (target != null)
		{
			target.SendMessage(callbackMethod, "{\"af_status\":\"Organic\"}");
		}
	}

	public static void setCustomerUserID(string id)
	{
		CustomerUserID = id;
	}
}
