// Stands in for the in-app billing wrapper (SmartIAPLib.SmartIAP). No store here: a purchase asked is printed
// through the host and answered unpaid, so nothing is ever credited; only a test's own call may set Paid.
using UnityEngine.Hosting;

namespace SmartIAPLib
{
	public class SmartIAP
	{
		static SmartIAP instance;

		public bool Paid;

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
			Host.Print("purchase asked: " + productId + (Paid ? " (paid)" : " (unpaid)"));
		}
	}
}
