/*
 * Declares an empty serializable class with no fields.
 */
using UnityEngine;

[System.Serializable]
public class LevelBlockMetaData
{
}
