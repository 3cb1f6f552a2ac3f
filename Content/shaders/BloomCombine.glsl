// Bloom, pass 4: lays the blurred bright parts over the scene, each with its own intensity and saturation.
// Pixel shader for SpriteBatch (stubs/EffectPacker.targets packs it as the effect shaders/BloomCombine).
#ifdef GL_ES
precision mediump float;
#endif

uniform vec4 BloomIntensity;        // float
uniform vec4 BaseIntensity;         // float
uniform vec4 BloomSaturation;       // float
uniform vec4 BaseSaturation;        // float
uniform sampler2D BloomTexture;     // slot 0: the blurred bloom SpriteBatch draws
uniform sampler2D BaseTexture;      // slot 1: the scene
varying vec4 vTexCoord0;

vec4 AdjustSaturation(vec4 colour, float saturation)
{
    float grey = dot(colour.rgb, vec3(0.3, 0.59, 0.11));
    return mix(vec4(grey), colour, saturation);
}

void main()
{
    vec4 bloom = AdjustSaturation(texture2D(BloomTexture, vTexCoord0.xy), BloomSaturation.x) * BloomIntensity.x;
    vec4 base = AdjustSaturation(texture2D(BaseTexture, vTexCoord0.xy), BaseSaturation.x) * BaseIntensity.x;

    // Darken the scene where it blooms, so the bright parts do not burn out
    base *= (1.0 - clamp(bloom, 0.0, 1.0));
    gl_FragColor = base + bloom;
}
