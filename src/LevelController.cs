/*
 * Level data asset: a list of levels, each a list of stages that give tower count, block indexes
 * to open, and speed and rotation mode for the inner and outer circles. GameController indexes
 * levels by CurrentLevel - 1 and stages by station - 1.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu (fileName = "LevelData", menuName = "MyObjects/LevelData")]
public class LevelController : ScriptableObject
{
		public List<LevelInfo> levels;
}

[System.Serializable]
public class LevelInfo
{
		public List<StageInfo> stages;
}

[System.Serializable]
public class StageInfo
{
		public int towerCount;
		public float rotationToNextStage;
		public List<int> innerCircle_blockToBeOpenedIndexes;
		public List<int> outerCircle_blockToBeOpenedIndexes;
		public float innerCircleSpeed;
		public float outerCircleSpeed;
		public bool innerCircleIsFullRotating;
		public bool outerCircleIsFullRotating;
}
