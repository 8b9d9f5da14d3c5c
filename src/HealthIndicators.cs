/*
 * Holds an Inspector-assigned array of health display textures and has no behaviour of its own.
 */
using UnityEngine;

public class HealthIndicators : MonoBehaviour {

    public Texture[] healthDisplay;
}
