/*
 * Stand-in for 2DxFX's disintegration effect: keeps the amount the game tweens; no shader runs.
 */
using UnityEngine;

public class _2dxFX_DesintegrationFX : MonoBehaviour
{
    public float Desintegration;
}
