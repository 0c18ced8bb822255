/*
 * Serializable hero record holding an ID and a level, both starting at zero.
 */
using System.Xml.Serialization;
using UnityEngine;
using System;
using System.Security.Cryptography;
using UnityEngine.Purchasing;

[System.Serializable]
public class CHero
{
    public int mID = 0;         // 캐릭터 번호
    public int mLevel = 0;      // 레벨

    public CHero()
    {

    }
}
