/*
 * Two-value serializable direction flag, either In or Out.
 */
using System;
using UnityEngine;

[Serializable]
public enum Fade
{
    In,
    Out
}
