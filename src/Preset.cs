/*
 * A serializable, named set of texture and mask ids plus emission and alpha settings, with each
 * float defaulting to 1.
 */
using System;
using UnityEngine;
using Cinemachine;

[Serializable]
public class Preset
{
    public string m_name;

    public int m_idTexture;

    public int m_idMask;
    
    public float m_Emission = 1;

    public float m_Alpha = 1;

    public float m_AlphaCutOffMask=1;

    public float m_AlphaCutOffSmooth=1;

    public float m_AlphaMask=1;
}
