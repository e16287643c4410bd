/*
 * Ten shader names valued 0 through 9 in declaration order, so inserting a member shifts every
 * later value.
 */
using UnityEngine;

public enum CustomShaderType
{
    WFX_Additive_Alpha8,
    WFX_Additive_Soft_Alpha8,
    WFX_Multiply_Alpha8,
    WFX_Scroll_Multiply_SoftTint,
    WFX_Scroll_smoke,
    Custom_VideoBackground,
    Custom_TwoSideDiffuseAlphaTest,
    Mogo_Skybox,
    VR_SpatialMapping_Occlusion,
    MADFINGER_Environment_Scroll2LayersMultiplicative_Skybox
}
