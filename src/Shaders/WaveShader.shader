// Draws one WaveEmitter into the wave buffer for WaveShaderEffect. The red channel holds the summed
// wave height around a rest value of 0.5, a quarter of the height per unit, so one emitter of
// amplitude up to 2 stays within 0 to 1.
Shader "Hidden/WaveShader"
{
    Properties
    {
        _MainTex ("Buffer", 2D) = "white" {}
        _Period ("Period", Float) = 1
        _Amplitude ("Amplitude", Float) = 0
        _Phase ("Phase", Float) = 0
        _Wavelength ("Wavelength", Float) = 1
        _Range ("Range", Float) = 0
        _Deadzone ("Deadzone", Float) = 0
        _X ("X", Float) = 0.5
        _Y ("Y", Float) = 0.5
        _Clear ("Clear", Float) = 1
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
            float _Period, _Amplitude, _Phase, _Wavelength, _Range, _Deadzone, _X, _Y, _Clear;

            float4 frag (v2f_img i) : SV_Target
            {
                // Distance from the emitter in viewport units.
                float d = distance(i.uv, float2(_X, _Y));
                float height = 0;
                if (d >= _Deadzone && d <= _Range)
                {
                    height = _Amplitude * sin(6.2831853 * (d / _Wavelength - (_Time.y + _Phase) / _Period));
                }
                float below = _Clear > 0.5 ? 0.5 : tex2D(_MainTex, i.uv).r;
                return float4(below + 0.25 * height, 0, 0, 1);
            }
            ENDCG
        }
    }
}
