// Maps the wave buffer's red channel to the visible colour: the rest value one plain colour, crests
// and troughs towards two others.
Shader "Hidden/WaveToColor"
{
    Properties
    {
        _MainTex ("Buffer", 2D) = "white" {}
    }
    SubShader
    {
        Cull Off ZWrite Off ZTest Always

        Pass
        {
            CGPROGRAM
            #pragma vertex vert_img
            #pragma fragment frag
            #include "UnityCG.cginc"

            sampler2D _MainTex;

            float4 frag (v2f_img i) : SV_Target
            {
                float height = (tex2D(_MainTex, i.uv).r - 0.5) * 4;
                float4 rest = float4(0.05, 0.05, 0.12, 1);
                float4 crest = float4(0.3, 0.7, 1, 1);
                float4 trough = float4(0.9, 0.3, 0.4, 1);
                return lerp(rest, height > 0 ? crest : trough, saturate(abs(height) / 2));
            }
            ENDCG
        }
    }
}
