/*
 * Serializable kerning record with two int fields and a float amount.
 */
using UnityEngine;

[System.Serializable]
public class tk2dFontKerning {
    public int c0, c1;
    public float amount;
}
