/*
 * Serializable holder of two float settings, defaulting to 5 and 25.
 */
using UnityEngine;
using DG.Tweening;
using System;
using CalneNor.Harbor.Core;

[Serializable]
public class BackgroundLayer
{
    public float distance = 5;
    public float distanceFromCam = 25;
}
