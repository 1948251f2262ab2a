// Stand-in for SensorToolkit (the range sensor asset): RangeSensor — Pulse finds colliders in range, not its own.
using System.Collections.Generic;
using UnityEngine;

namespace SensorToolkit
{
    public partial class RangeSensor : MonoBehaviour
    {
        public float SensorRange = 10f;
        public LayerMask DetectsOnLayers = ~0;

        private List<GameObject> detected = new List<GameObject>();

        public void Pulse()
        {
            detected.Clear();
            Vector3 centre = transform.position;
            foreach (Collider collider in FindObjectsOfType<Collider>())
            {
                GameObject go = collider.gameObject;
                if (!collider.enabled || go == gameObject || detected.Contains(go)) continue;
                if ((DetectsOnLayers.value & (1 << go.layer)) == 0) continue;
                // Distance is measured to the collider's transform position, not its surface as a
                // physics sphere overlap would, so a large collider counts only by its centre.
                if (Vector3.Distance(collider.transform.position, centre) <= SensorRange) detected.Add(go);
            }
        }

        public List<GameObject> GetDetected()
        {
            return new List<GameObject>(detected);
        }
    }
}
