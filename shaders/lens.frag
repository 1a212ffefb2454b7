#version 120
// Barrel distortion about the centre of one eye's half; outside the picture stays black.
uniform sampler2D colorTexture;
varying vec2 uv;

void main()
{
    vec2 c = uv * 2.0 - 1.0;
    float r2 = dot(c, c);
    vec2 t = c * (1.0 + 0.22 * r2 + 0.24 * r2 * r2) * 0.7 * 0.5 + 0.5;
    if (t.x < 0.0 || t.x > 1.0 || t.y < 0.0 || t.y > 1.0)
        gl_FragColor = vec4(0.0, 0.0, 0.0, 1.0);
    else
        gl_FragColor = texture2D(colorTexture, t);
}
