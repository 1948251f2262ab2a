/*
 * Batch actions run over every active object tagged "Ledge". Each method finds those objects,
 * skips any without a LedgeObject, and asks each ledge to rebuild or clear its links. The Odin
 * Button attributes show the three methods as buttons in the inspector.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using Sirenix.OdinInspector;

public class GamePlayUtilsManager : Singleton<GamePlayUtilsManager>
{
    [Button(ButtonSizes.Small)]
    public void GetLedgeNeighbors()
    {
        GameObject[] allPoints = GameObject.FindGameObjectsWithTag("Ledge");
        for(int i = 0; i < allPoints.Length; i++)
        {
            LedgeObject ledgeObject = allPoints[i].GetComponent<LedgeObject>();
            // Only ledges of type Neighbor take part in the neighbor search; other ledge types are
            // left untouched.
            if(ledgeObject  && ledgeObject.ledgeType == LedgeObject.LedgeType.Neighbor)
            {
                ledgeObject.FindLedge();
            }
        }
    }

    [Button(ButtonSizes.Small)]
    public void GetLedgeCorners()
    {
        GameObject[] allPoints = GameObject.FindGameObjectsWithTag("Ledge");
        for (int i = 0; i < allPoints.Length; i++)
        {
            LedgeObject ledgeObject = allPoints[i].GetComponent<LedgeObject>();
            // Unlike the neighbor pass, corners are searched on every ledge, whatever its type.
            if (ledgeObject)
            {
                ledgeObject.FindConers();
            }
        }
    }

    [Button(ButtonSizes.Small)]
    public void ClearLedgeNeigbors()
    {
        GameObject[] allPoints = GameObject.FindGameObjectsWithTag("Ledge");
        for (int i = 0; i < allPoints.Length; i++)
        {
            LedgeObject ledgeObject = allPoints[i].GetComponent<LedgeObject>();
            // Clearing uses the same Neighbor filter as GetLedgeNeighbors, so ledges of other
            // types keep whatever they hold.
            if (ledgeObject && ledgeObject.ledgeType == LedgeObject.LedgeType.Neighbor)
            {
                ledgeObject.ClearLedgeNeigbors();
            }
        }
    }
}
