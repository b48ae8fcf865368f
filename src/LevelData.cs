/*
 * Asset listing level details, made from the "LevelManager" create menu; Unity does not serialize
 * Dictionary fields, so dictionaryLevelDetail is not saved.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "LevelManager", order = 1)]
public class LevelData: ScriptableObject
{
	public Dictionary<int, LevelDetail> dictionaryLevelDetail;
	public List<LevelDetail> levelData;
}
