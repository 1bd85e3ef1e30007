/*
 * Stand-in for Thunder and Lightning (DigitalRuby.ThunderAndLightning): the sphere-shaped bolt keeps
 * the radius the game sets; nothing is drawn.
 */
using UnityEngine;

namespace DigitalRuby.ThunderAndLightning
{
    public class LightningBoltShapeSphereScript : MonoBehaviour
    {
        public float Radius;
    }
}
