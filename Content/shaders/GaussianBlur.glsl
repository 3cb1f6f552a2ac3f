// Bloom, passes 2 and 3: blurs along one axis with 15 weighted taps (Graphics.SetBlurEffectParameters fills them).
// Pixel shader for SpriteBatch (stubs/EffectPacker.targets packs it as the effect shaders/GaussianBlur).
#ifdef GL_ES
precision mediump float;
#endif

uniform vec4 SampleWeights[15];     // float
uniform vec4 SampleOffsets[15];     // float2
uniform sampler2D SpriteTexture;    // the image to blur
varying vec4 vTexCoord0;

void main()
{
    vec4 c = vec4(0.0);
    for (int i = 0; i < 15; i++)
        c += texture2D(SpriteTexture, vTexCoord0.xy + SampleOffsets[i].xy) * SampleWeights[i].x;
    gl_FragColor = c;
}
