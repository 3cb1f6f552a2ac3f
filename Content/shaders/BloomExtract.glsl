// Bloom, pass 1: keeps only the parts of the scene brighter than BloomThreshold.
// Pixel shader for SpriteBatch (stubs/EffectPacker.targets packs it as the effect shaders/BloomExtract).
#ifdef GL_ES
precision mediump float;
#endif

uniform vec4 BloomThreshold;        // float
uniform sampler2D SpriteTexture;    // the scene
varying vec4 vTexCoord0;

void main()
{
    vec4 c = texture2D(SpriteTexture, vTexCoord0.xy);
    gl_FragColor = clamp((c - BloomThreshold.x) / (1.0 - BloomThreshold.x), 0.0, 1.0);
}
