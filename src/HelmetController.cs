/*
 * Inspector data for a helmet: an arrow block count, its owning stick man, a crash effect and an
 * offset.
 */
using UnityEngine;

public class HelmetController : MonoBehaviour
{
    public int countBlockArrow;
    public StickManController stickMan;
    public ParticleSystem crashFx;
    public float diff;
}
