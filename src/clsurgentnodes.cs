/*
 * Serializable groups of transforms for the spine, head, arms and legs, editable in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class clsurgentnodes
{
    public Transform[] vargamspine;
    public Transform[] vargamhead;
    public Transform[] vargamarmleft;
    public Transform[] vargamarmright;
    public Transform[] vargamlegleft;
    public Transform[] vargamlegright;
}
