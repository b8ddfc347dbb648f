/*
 * Tells the cross-promotion singleton its container is ready on Start, and hides the promo on
 * destroy.
 */
using UnityEngine;

namespace CrossPromo.Unity {
    public class ResizeCrossPromo : MonoBehaviour {
        private void Start() {
            CrossPromotion.Instance.ContainerReady();
        }

        private void OnDestroy() {
            CrossPromotion.Instance.Hide();
        }
    }
}
