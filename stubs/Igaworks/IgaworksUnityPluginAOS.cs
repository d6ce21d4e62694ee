// Stand-in for the IGAWorks analytics plug-in for Android (IgaworksUnityAOS, Adbrix): written for this project, not the plug-in's code.
// Nothing is sent anywhere: each call is recorded as a readable line and logged.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace IgaworksUnityAOS
{
	public static class IgaworksUnityPluginAOS
	{
		// Every call, one readable line each (host and tests read it).
		public static List<string> recorded = new List<string>();

		public enum Gender { MALE }

		static void Record(string line)
		{
			recorded.Add(line);
			Debug.Log("[analytics] " + line);
		}

		public static void InitPlugin() { Record("InitPlugin"); }

		public static class Common
		{
			public static void startSession() { Record("startSession"); }
			public static void endSession() { Record("endSession"); }
		}

		public static class Adbrix
		{
			public enum Currency { KR_KRW }

			public static void firstTimeExperience(string name) { Record("firstTimeExperience " + name); }
			public static void retention(string name) { Record("retention " + name); }
			public static void setAge(int age) { Record("setAge " + age); }
			public static void setGender(Gender gender) { Record("setGender " + gender); }
			public static void purchase(string orderId, string productId, string productName, double price, int quantity, Currency currency, string category)
			{
				Record(string.Join(" ", "purchase", orderId, productId, productName, price.ToString(CultureInfo.InvariantCulture), quantity.ToString(CultureInfo.InvariantCulture), currency, category));
			}
		}
	}
}
