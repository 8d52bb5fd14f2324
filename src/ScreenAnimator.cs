/*
 * Contract for screen show and hide animations; each implementation takes a callback to run when
 * playing completes.
 */
using System;
using DG.Tweening;
using Pelnevia.Downhill;
using Pelnevia.Downhill.Config;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public abstract class ScreenAnimator : MonoBehaviour
{
    public abstract void Show(Action playingComplete);
    public abstract void Hide(Action playingComplete);
}
