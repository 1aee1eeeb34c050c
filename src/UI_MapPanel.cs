/*
 * Popup with only the shared open and close behaviour of UI_SaveMemoryPanel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.U2D;
using UnityEngine.UI;

public class UI_MapPanel : UI_SaveMemoryPanel
{
}
