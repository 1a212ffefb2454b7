/*
 * Groups child models so that they are drawn inside the node's own transform. DrawHead pushes the
 * matrix, applies the inherited transform, draws each child in list order and pops again. Each
 * child's transform therefore stacks on the node's, and nothing carries over to the models drawn
 * after the node. CopyModel copies the children recursively but keeps the same engine reference.
 */
using System.Collections.Generic;
using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace GLSV
{
    /// <summary>
    /// A group of models drawn inside the node's own transform.
    /// </summary>
    public class Node : Model
    {
        private List<Model> _models;
        private GLSV _engine;

        public Node(string id, Vector3d position, int layer, List<Model> models, GLSV engine)
            : base(position, layer, true)
        {
            _id = id;
            // A null list becomes an empty one, so attachModel, count and DrawHead can run without
            // null checks.
            _models = models ?? new List<Model>();
            _engine = engine;
        }

        public Node(string id, Vector3d position, Vector3d center, Vector3d eulerRotation, Vector3d scale,
                    int layer, List<Model> models, GLSV engine)
            : this(id, position, layer, models, engine)
        {
            _center = center;
            _eulerRotation = eulerRotation;
            _scale = scale;
        }

        public List<Model> Models { get { return _models; } }

        public void attachModel(Model model)
        {
            _models.Add(model);
        }

        public int count()
        {
            return _models.Count;
        }

        public Model model(int i)
        {
            return _models[i];
        }

        public void clear()
        {
            _models.Clear();
        }

        public override void DrawHead()
        {
            GL.PushMatrix();
            ApplyTransform();
            // Loops over an array copy of the list, so a child that adds or clears models while it
            // draws does not break the enumeration.
            foreach (Model m in _models.ToArray())
                m.Draw();
            GL.PopMatrix();
        }

        public override Model CopyModel()
        {
            List<Model> copies = new List<Model>();
            foreach (Model m in _models)
                copies.Add(m.CopyModel());
            // The copy keeps the id, transform, layer and engine, but holds its own list of fresh
            // child copies, so editing it leaves the original unchanged.
            return new Node(_id, _position, _center, _eulerRotation, _scale, _layer, copies, _engine);
        }
    }
}
