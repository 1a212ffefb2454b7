#version 120
// Darkens by depthReduction per cent what lies deeper than divisionPoint (0 at near, 1 at far).
uniform sampler2D colorTexture;
uniform sampler2D depthTexture;
uniform float divisionPoint;
uniform float depthReduction;
uniform float near;
uniform float far;
varying vec2 uv;

void main()
{
    vec4 colour = texture2D(colorTexture, uv);
    float z = texture2D(depthTexture, uv).r * 2.0 - 1.0;
    float distance = 2.0 * near * far / (far + near - z * (far - near));
    if ((distance - near) / (far - near) > divisionPoint)
        colour.rgb *= 1.0 - depthReduction / 100.0;
    gl_FragColor = colour;
}
