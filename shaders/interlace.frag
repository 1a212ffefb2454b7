#version 120
// Keeps the picture on the even rows counted from the top of a control of the given height.
uniform sampler2D colorTexture;
uniform float height;
varying vec2 uv;

void main()
{
    if (mod(height - floor(gl_FragCoord.y) - 1.0, 2.0) > 0.5) discard;
    gl_FragColor = texture2D(colorTexture, uv);
}
