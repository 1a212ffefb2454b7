#version 120
// Shader models: eye-space position and normal for the lights, picture coordinates, GL's colour.
varying vec3 position;
varying vec3 normal;

void main()
{
    position = vec3(gl_ModelViewMatrix * gl_Vertex);
    normal = gl_NormalMatrix * gl_Normal;
    gl_TexCoord[0] = gl_MultiTexCoord0;
    gl_FrontColor = gl_Color;
    gl_Position = ftransform();
}
