// Stand-in for the Unity engine's purchasing module (no Unity here): the failure reasons that
// the purchase SDK stand-in answers with.
namespace UnityEngine.Purchasing
{
    public enum InitializationFailureReason { PurchasingUnavailable }

    public enum PurchaseFailureReason { PurchasingUnavailable }
}
