/*
 * Forwards debug UI actions to DalmevanSauce. Awake registers a purchase delegate that only logs
 * the results, Start shows the player's cohort, and the public methods send game start and finish,
 * a custom event, a purchase, a restore and premium activation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class DalmevanSauceTester : MonoBehaviour {
	[SerializeField]
	private Text _cohortText;

	void Awake() {
        // Registering in Awake puts the delegate in place before this object's Start or any of its
        // button handlers run.
        DalmevanSauce.RegisterPurchaseDelegate(new TestPurchaseDelegate());
	}

	// Use this for initialization
	void Start() {
        // A null cohort is shown as "None / Control"; GetPlayerCohort is called a second time to
        // build the text.
        _cohortText.text = "Cohort : " + (DalmevanSauce.GetPlayerCohort() == null ? "None / Control" : DalmevanSauce.GetPlayerCohort());
    }

	public void StartGame() {
        DalmevanSauce.OnGameStarted();
	}

	public void FinishGame() {
        // Random.value lies in 0 to 1, so the first argument is a coin flip and the second ranges
        // from 0 to 100.
        DalmevanSauce.OnGameFinished(Random.value > 0.5f, Random.value * 100);
	}

	public void CustomEvent() {
        var eventData = new Dictionary<string, object>();
        eventData["Test Int"] = 123;
        eventData["Test String"] = "A string value";
        eventData["Test Float"] = 123.456f;

        DalmevanSauce.TrackCustomEvent("My custom event", eventData);
	}

	public void Purchase() {
        DalmevanSauce.Purchase("io.dalmevan.iap.nonconsumable");
	}

	public void RestorePurchases() {
        DalmevanSauce.RestorePurchases();
	}

	public void EnablePremium() {
        DalmevanSauce.EnablePremium();
	}
}

/// <summary>
/// Writes each purchase callback to the Unity console and does nothing else.
/// </summary>
class TestPurchaseDelegate : IPurchaseDelegate {
    public void OnInitializeFailure(InitializationFailureReason reason) {
        Debug.Log("Initialize failure : " + reason);
    }

    public void OnPurchaseComplete(string productId) {
        Debug.Log("Purchase is complete for product : " + productId);
    }

    public void OnPurchaseFailure(string productId, PurchaseFailureReason reason) {
        Debug.Log("Purchase failed for product : " + productId + " (reason : " + reason + ")");
    }
}
