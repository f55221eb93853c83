using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton for the two obstacle rings around the stack: places them and opens each station's
/// segments.
/// </summary>
public class BlockController : MonoBehaviour
{
    public static BlockController instance;
    public Blocks innerCircle;
    public Blocks outerCircle;

    void Awake()
    {
        instance = this;
    }

    public void Yerlestir(Vector3 position)
    {
        innerCircle.SetPosition(position);
        outerCircle.SetPosition(position);
    }

    /// <summary>
    /// station is 1-based. A ring's segment shows when its index is listed for that ring.
    /// </summary>
    public void arrangeBlocks(LevelInfo levelInfo, int station)
    {
        StageInfo stage = levelInfo.stages[station - 1];
        openBlocks(innerCircle, stage.innerCircle_blockToBeOpenedIndexes);
        openBlocks(outerCircle, stage.outerCircle_blockToBeOpenedIndexes);
        innerCircle.StartRotation(stage.innerCircleSpeed, stage.innerCircleIsFullRotating);
        outerCircle.StartRotation(stage.outerCircleSpeed, stage.outerCircleIsFullRotating);
    }

    void openBlocks(Blocks circle, List<int> indexes)
    {
        for (int i = 0; i < circle.transform.childCount; i++)
        {
            circle.transform.GetChild(i).gameObject.SetActive(indexes.Contains(i));
        }
    }
}
