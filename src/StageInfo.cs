/*
 * Serializable shape for stage data: a Level number and a list of stages, each with its Stage,
 * Score and Dec fields kept as strings.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

[System.Serializable]
public class StageInfo
{
    public Data data;

    [System.Serializable]
    public class Data
    {
        public int Level;
        public List<StageData> stageData;
    }

    [System.Serializable]
    public class StageData
    {
        public string Stage;
        public string Score;
        public string Dec;
    }
}
