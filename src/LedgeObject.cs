using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A climbable ledge point (tagged "Ledge"). A Neighbor ledge links to the Neighbor ledges within
/// linkDistance (FindLedge), any ledge to the Corner ledges within it (FindConers); the editor
/// buttons of GamePlayUtilsManager run these over the scene.
/// </summary>
public class LedgeObject : MonoBehaviour
{
    public enum LedgeType
    {
        Neighbor,
        Corner
    }

    public LedgeType ledgeType;
    public float linkDistance = 2f;

    public List<LedgeObject> neighbors = new List<LedgeObject>();
    public List<LedgeObject> corners = new List<LedgeObject>();

    public void FindLedge()
    {
        neighbors = FindNear(LedgeType.Neighbor);
    }

    public void FindConers()
    {
        corners = FindNear(LedgeType.Corner);
    }

    public void ClearLedgeNeigbors()
    {
        neighbors.Clear();
    }

    private List<LedgeObject> FindNear(LedgeType type)
    {
        List<LedgeObject> found = new List<LedgeObject>();
        GameObject[] allPoints = GameObject.FindGameObjectsWithTag("Ledge");
        for (int i = 0; i < allPoints.Length; i++)
        {
            LedgeObject ledge = allPoints[i].GetComponent<LedgeObject>();
            if (ledge && ledge != this && ledge.ledgeType == type && Vector3.Distance(transform.position, ledge.transform.position) <= linkDistance)
            {
                found.Add(ledge);
            }
        }
        return found;
    }
}
