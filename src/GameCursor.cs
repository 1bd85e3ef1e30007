/*
 * The game's own mouse cursor, drawn above everything on the cursor canvas while the custom cursor
 * setting is on.
 */
using UnityEngine;

public class GameCursor : MonoBehaviour
{
}
