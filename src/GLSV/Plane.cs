/*
 * Defines a square plane model that the engine draws with immediate-mode OpenGL. The model's
 * position, Euler rotation and rotation order come from the base model, and the plane adds a
 * half-size and a color. DrawHead places the square in model space, and the per-eye draw methods
 * call it only when that eye is marked visible. CopyModel builds a new plane from the same
 * position, size, color and layer.
 */
using System;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using System.Drawing;

namespace GLSV
{
    /// <summary>
    /// Clase que representa un plano
    /// </summary>
    [Serializable]
    public class Plane : Model
    {

        /// <summary>
        /// Half the side length: the square spans from -_size to _size on X and Y, so a size of 30
        /// gives a 60-unit square.
        /// </summary>
        protected int _size;
        /// <summary>
        /// The color is skipped by binary serialization; HtmColor exposes the same value as an HTML
        /// color string.
        /// </summary>
        [NonSerialized()]
        protected Color _color;
        /// <summary>
        /// Constructor por defecto
        /// </summary>
        public Plane () 
        {
           
        }

        public Plane(Vector3d pos, int size, Color color, int layer)
            :base(pos, layer, true)
        {
            _size = size;
            _color = color;
        }

        /// <summary>
        /// Propiedad tamaño
        /// </summary>
        public int Size 
        { 
            get{ return _size;} 
            set{ _size = value;} 
        }

        /// <summary>
        /// Propiedad color
        /// </summary>
        public Color Color
        {
            get { return _color; }
            set { _color = value; }
        }

        /// <summary>
        /// Propiedad string color
        /// </summary>
        public string HtmColor
        {
            // ColorTranslator converts between the Color value and its HTML form, such as a named
            // color or a "#RRGGBB" string.
            get { return ColorTranslator.ToHtml(_color); }
            set { _color = ColorTranslator.FromHtml(value); }
        }

        /// <summary>
        /// Función que dibuja la cabeza (figura) de un Modelo.
        /// </summary>
        public override void DrawHead()
        {
            // GL.Color3 takes floats in the range 0 to 1, so each 0–255 byte is divided by 255;
            // for example, R = 255 becomes 1.0.
            GL.Color3(_color.R / 255.0f, _color.G / 255.0f, _color.B / 255.0f);

            // Saving the matrix here and popping it at the end keeps this model's translation and
            // rotation from affecting later models.
            GL.PushMatrix();
            GL.Translate(_position.X, _position.Y, _position.Z);


            // The Euler angles are turned into a quaternion in the model's rotation order, then
            // into an axis and an angle. GL.Rotate takes degrees, so the angle is converted from
            // radians.
            Quaternion rot = RotationUtils.QuatfromEuler(_eulerRotation, _rotOrder);
            Vector3 rotAxis = rot.Xyz;
            float rotAngle = RotationUtils.GetAxisAngle(rot.W);
            GL.Rotate(rotAngle * 180.0 / Math.PI, rotAxis.X, rotAxis.Y,
                      rotAxis.Z);

            GL.Begin(BeginMode.Quads);

            GL.Normal3(0.0f, 0.0f, 1);
            GL.TexCoord2(0.0f, 0.0f);
            // The face lies in the plane z = _size of the model's local frame, with its normal
            // along +Z. Texture coordinates map the full 0–1 texture onto the corners.
            GL.Vertex3(-_size, -_size, _size);
            GL.TexCoord2(1.0f, 0.0f);
            GL.Vertex3(_size, -_size, _size);

            GL.TexCoord2(1.0f, 1.0f);
            GL.Vertex3(_size, _size, _size);
            GL.TexCoord2(0.0f, 1.0f);
            GL.Vertex3(-_size, _size, _size);

            GL.Vertex3(_size, -_size, _size);

            GL.End();

            GL.PopMatrix();
        }

        /// <summary>
        /// Función que dibuja la cabeza de un modelo destinado al ojo izquierdo.
        /// </summary>
        public override void DrawLeftEye()
        {
            if (_visibleLeftEye)
            {
                DrawHead();
            }
        }


        public override void DrawRightEye()
        {
            if (_visibleRightEye)
            {
                DrawHead();
            }
        }


        public override Model CopyModel()
        {
            // The position is passed as a new Vector3d, so the copy does not share it with this
            // model. The Euler rotation is not passed to the constructor.
            Model p = new Plane(new Vector3d(_position), _size, _color, _layer);
            return p;
        }
    }
}
