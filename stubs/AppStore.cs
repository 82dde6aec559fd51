// Stand-in for the app store: every purchase goes unpaid unless a test says otherwise.
using System;

public static class AppStore
{
	public static bool AnswerPaidForTests;

	public static bool Purchase (string productId)
	{
		bool paid = AnswerPaidForTests;
		Console.WriteLine ("purchase " + productId + (paid ? " paid" : " unpaid"));
		return paid;
	}
}
