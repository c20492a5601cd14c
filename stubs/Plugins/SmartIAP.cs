// Stands in for the in-app billing wrapper (SmartIAPLib.SmartIAP). No store here: a purchase asked is printed
// through the host and answered unpaid, so nothing is ever credited.
using UnityEngine.Hosting;

namespace SmartIAPLib
{
	public class SmartIAP
	{
		static SmartIAP instance;

		static SmartIAP()
		{
			Host.Resetting += delegate { instance = null; };
		}

		public static SmartIAP Instance()
		{
			if (instance == null) instance = new SmartIAP();
			return instance;
		}

		public void Purchase(string productId)
		{
			Host.Print("purchase asked: " + productId + " (unpaid)");
		}
	}
}
