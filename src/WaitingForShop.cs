using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
/*
 * WaitingForShop.cs
 *
 *  When the player hits a buy button, this screen is shown until the purchase time out, or another flow
 *  is returned by the Unibill handlers.  This prevents any purchases being initiated while a transaction is
 *  already in progress
 * 
 * The three event handlers (set in Awake below) are used to continue the transition, or show an error screen if
 * a failure was recorded.
 * 
 *  For testing, on PC or when offline, the OnXXXPressed events will display the next screen.
 * 
 * Gems and the transaction id are set as constants
 */

public class WaitingForShop : ProjectScreenBase
{

	/// <summary>
	/// Inspector toggles: each fires its handler once in Update and then clears itself.
	/// </summary>
	public bool doFakeSuccess = false;
	public bool doFakeFailure = false;
	public UIButton _testSuccess;
	public UIButton _testFailure;
	
	#region public constants
	
	//Constants matched to the Unibill IAP item ids
	public const string GEMS_1_ID = "gems1";
	public const string GEMS_2_ID = "gems2";
	public const string GEMS_3_ID = "gems3";
	public const string GEMS_4_ID = "gems4";
	public const string GEMS_5_ID = "gems5";
	
	// Constants used to persist the desired transaction ID throughout the flow
	public static string TEST_PURCHASE = string.Empty;

	/// <summary>
	/// Kept as constants and copied into ObscuredInt fields in Awake. The fields stay at their
	/// default value until Awake runs.
	/// </summary>
	private const int GEMS_1 = 75;
	private const int GEMS_2 = 175;
	private const int GEMS_3 = 375;
	private const int GEMS_4 = 650;
	private const int GEMS_5 = 1250;
	#endregion
	public static ObscuredInt GEMS_1_AMMOUNT;
	public static ObscuredInt GEMS_2_AMMOUNT;
	public static ObscuredInt GEMS_3_AMMOUNT;
	public static ObscuredInt GEMS_4_AMMOUNT;
	public static ObscuredInt GEMS_5_AMMOUNT;
	public static ObscuredInt[] GEM_AMMOUNTS;
	#region mono
	
	void Awake()
	{
		// set the event handlers for unibill
		Unibiller.onPurchaseCompleteEvent += onPurchaseSuccess;
		// The screen is registered for all three outcomes, so any of them moves the flow on.
		Unibiller.onPurchaseFailed += onPurchaseFailed;
		Unibiller.onPurchaseCancelled += onPurchaseCancelled;
		
		GEMS_1_AMMOUNT = GEMS_1;
		GEMS_2_AMMOUNT = GEMS_2;
		GEMS_3_AMMOUNT = GEMS_3;
		GEMS_4_AMMOUNT = GEMS_4;
		GEMS_5_AMMOUNT = GEMS_5;
		
		// Ordered gems1 to gems5, matching the ID constants.
		GEM_AMMOUNTS = new []{GEMS_1_AMMOUNT,GEMS_2_AMMOUNT,GEMS_3_AMMOUNT,GEMS_4_AMMOUNT, GEMS_5_AMMOUNT};
	}

	void Update()
	{
		if(doFakeSuccess)
		{
			doFakeSuccess = false;
			OnPurchaseSucceededPressed();
		}
		
		if(doFakeFailure)
		{
			doFakeFailure = false;
			OnPurchaseFailedPressed();
		}
	}
	
	#endregion
	
	#region unbill event handlers
	
	// Unibill handler for when the purchase has succeeded.
	public void onPurchaseSuccess(Unibill.PurchaseEvent e)
	{
		// Gems are credited before navigating, so the success screen sees the new total.
		credidGems(e.PurchasedItem.Id);
		navigate("Success");
	}
	
	// Unibill handler for when the purchase has failed
	public void onPurchaseFailed(Unibill.PurchaseFailedEvent e)
	{
		navigate("Failure");
	}
	
	// Unibill handler for when the purchase was cancelled by the user
	public void onPurchaseCancelled(PurchasableItem item)
	{
		navigate("Cancelled");
	}
	#endregion

	#region event handlers
	
	// Fake event handlers to move the screen if a purchase worked/ did not work.
	public void OnPurchaseSucceededPressed()
	{
		// If the player did select a purchase, and the purchase was simulated.
		if(!string.IsNullOrEmpty(TEST_PURCHASE)) 
		{
			// An empty TEST_PURCHASE credits nothing, but the flow still goes to Success.
			credidGems(TEST_PURCHASE);
		}
		
		navigate("Success");
	}
	
	public void OnPurchaseFailedPressed()
	{
		navigate("Failure");
	}

	#endregion	
	#region helper methods
	
	// Creidts the ammount of gems for the IAP that the player selected correctly
	private void credidGems(string purchaseId)
	{
		// An unknown ID credits nothing. Every tier except gems1 also turns ads off on this
		// device.
		switch(purchaseId)
		{
		case GEMS_1_ID:
			GameDefines.GlobalDefines.Gems.AddToCurrency(GEMS_1_AMMOUNT);
			break;
		case GEMS_2_ID:
			GameDefines.GlobalDefines.Gems.AddToCurrency(GEMS_2_AMMOUNT);
			if(AdFacade.Instance != null) AdFacade.Instance.permanentlyDisableAdsOnThisDevice();
			break;
		case GEMS_3_ID:
			GameDefines.GlobalDefines.Gems.AddToCurrency(GEMS_3_AMMOUNT);
			if(AdFacade.Instance != null) AdFacade.Instance.permanentlyDisableAdsOnThisDevice();
			break;
		case GEMS_4_ID:
			GameDefines.GlobalDefines.Gems.AddToCurrency(GEMS_4_AMMOUNT);
			if(AdFacade.Instance != null) AdFacade.Instance.permanentlyDisableAdsOnThisDevice();
			break;
		case GEMS_5_ID:
			GameDefines.GlobalDefines.Gems.AddToCurrency(GEMS_5_AMMOUNT);
			if(AdFacade.Instance != null) AdFacade.Instance.permanentlyDisableAdsOnThisDevice();
			break;
		}
	}
	#endregion
}
