using GLSV;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using System.Windows.Forms;

namespace GLSVengine
{
    ///This filter darkens everything in the depth that exceeds some custom depth.
    ///
    ///This is used to show the different depths within the game, making it more apparent what is going on when
    ///a sprite, for example, clips through a wall.
    class DepthFilter : FilterBase
    {
        //Variables
        private float divisionPoint;
        private float depthReduction;

        //Properties
        public float DepthReduction
        {
            get
            {
                return depthReduction;
            }
            set
            {
                depthReduction = value;
            }
        }

        public float DivisionPoint
        {
            get
            {
                return divisionPoint;
            }
            set
            {
                divisionPoint = value;
            }
        }


        //Constructor
        public DepthFilter(float divisionPoint, float depthReduction, GLSV.GLSV engine)
            : base(engine)
        {
            this.divisionPoint = divisionPoint;
            this.depthReduction = depthReduction;
            path = Application.StartupPath + @"\shaders\filters\";
            vertexPath = path + @"depthDraw.vert";
            fragmentPath = path + @"depthDraw.frag";

            Init();
        }


        //Methods
        /// <summary>
        /// Overrides the method with same name from FilterBase
        /// </summary>
        /// <param name="programID">ID of the program to be active while setting the variables.</param>
        public override void setShaderParameters(int programID)
        {
            GL.UseProgram(programID);
            int divisionPointLoc = GL.GetUniformLocation(programID, "divisionPoint");
            GL.Uniform1(divisionPointLoc, divisionPoint);
            int depthReductionLoc = GL.GetUniformLocation(programID, "depthReduction");
            GL.Uniform1(depthReductionLoc, depthReduction);
        }

        protected override void Init()
        {
            //Create custom render object
            myRender2Single = new Render2SingleAndDepthTexture((int)_engine.Viewport.SizeDisplayInPixels.X, (int)_engine.Viewport.SizeDisplayInPixels.Y, vertexPath, fragmentPath, _engine.Shader);
            textureSingle = myRender2Single.getTextureIDs()[0];
            GL.BindFramebuffer(FramebufferTarget.Framebuffer, 0);
        }
    }
}
