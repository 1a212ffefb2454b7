using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GLSV;
using OpenTK;
using Xunit;

namespace GLSVengine.Tests
{
    /// <summary>
    /// COLLADA scenes (job 12, and the meshes behind Starting's duck).
    /// </summary>
    public class ColladaTests
    {
        private const string Dae =
            "<COLLADA xmlns='http://www.collada.org/2005/11/COLLADASchema' version='1.4.1'>" +
            "<library_images><image id='img'><init_from>pic.png</init_from></image></library_images>" +
            "<library_lights><light id='lamp'><technique_common><point><color>1 1 1</color></point></technique_common></light></library_lights>" +
            "<library_effects><effect id='red'><profile_COMMON><technique sid='t'><phong><diffuse><color>1 0 0 1</color></diffuse></phong></technique></profile_COMMON></effect>" +
            "<effect id='tex'><profile_COMMON><newparam sid='s'><surface type='2D'><init_from>img</init_from></surface></newparam>" +
            "<newparam sid='smp'><sampler2D><source>s</source></sampler2D></newparam>" +
            "<technique sid='t'><lambert><diffuse><texture texture='smp' texcoord='c'/></diffuse></lambert></technique></profile_COMMON></effect></library_effects>" +
            "<library_materials><material id='m-red'><instance_effect url='#red'/></material><material id='m-tex'><instance_effect url='#tex'/></material></library_materials>" +
            "<library_geometries><geometry id='g'><mesh>" +
            "<source id='pos'><float_array id='pa' count='15'>0 0 0 1 0 0 1 1 0 0 1 0 2 2 0</float_array>" +
            "<technique_common><accessor source='#pa' count='5' stride='3'/></technique_common></source>" +
            "<vertices id='v'><input semantic='POSITION' source='#pos'/></vertices>" +
            "<polylist count='2' material='A'><input semantic='VERTEX' source='#v' offset='0'/><vcount>4 3</vcount><p>0 1 2 3 2 4 3</p></polylist>" +
            "<triangles count='1' material='B'><input semantic='VERTEX' source='#v' offset='0'/><p>0 1 2</p></triangles>" +
            "<unknown_thing><p>7</p></unknown_thing></mesh></geometry></library_geometries>" +
            "<library_visual_scenes><visual_scene id='vs'>" +
            "<node id='a'><translate>10 0 0</translate><rotate>0 0 1 90</rotate><bogus>1 2</bogus>" +
            "<node id='b'><scale>2 2 2</scale><instance_geometry url='#g'><bind_material><technique_common>" +
            "<instance_material symbol='A' target='#m-red'/><instance_material symbol='B' target='#m-tex'/></technique_common></bind_material></instance_geometry></node>" +
            "<instance_light url='#lamp'/></node></visual_scene></library_visual_scenes>" +
            "<scene><instance_visual_scene url='#vs'/></scene></COLLADA>";

        private static readonly string Folder = Path.Combine(Path.GetTempPath(), "glsv-collada-tests");

        private static Scene Load(bool materials, bool lights)
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllText(Path.Combine(Folder, "t.dae"), Dae);
            Scene scene = new Scene(new GLSV.GLSV());
            scene.LoadMeshMaterial = materials;
            scene.LoadSceneLights = lights;
            scene.LoadScene(Folder.Replace('/', '\\') + "\\t.dae");
            return scene;
        }

        [Fact]
        public void LoadSceneTriangulatesPolylistsAndPlacesNestedNodes()
        {
            Scene scene = Load(true, true);

            ColladaMesh mesh = Assert.IsType<ColladaMeshModel>(Assert.Single(scene.Meshes)).Mesh;
            Assert.Equal(2, mesh.Parts.Count);
            Assert.Equal(9, mesh.Parts[0].VertexCount);
            Assert.Equal(new float[] { 1, 1, 0, 2, 2, 0, 0, 1, 0 }, mesh.Parts[0].Positions.Skip(18));
            Assert.Equal(3, mesh.Parts[1].VertexCount);

            // scale 2, then 90 degrees about Z, then 10 along X
            Vector3d p = Vector3d.TransformPosition(Vector3d.UnitX, mesh.Transform);
            Assert.True((p - new Vector3d(10, 2, 0)).Length < 1e-9, p.ToString());
        }

        [Fact]
        public void MaterialsAndLightsLoadOnlyWhenAsked()
        {
            Scene scene = Load(true, true);
            ColladaMesh mesh = ((ColladaMeshModel)scene.Meshes[0]).Mesh;
            Assert.Equal(new float[] { 1, 0, 0, 1 }, mesh.Parts[0].Material.Diffuse);
            Assert.Equal(Path.Combine(Folder, "pic.png"), mesh.Parts[1].Material.TexturePath);
            Light light = Assert.Single(scene.SceneRoot.Models.OfType<Light>());
            Assert.Equal(new Vector3d(10, 0, 0), light.Position);

            scene = Load(false, false);
            mesh = ((ColladaMeshModel)scene.Meshes[0]).Mesh;
            Assert.All(mesh.Parts, part => Assert.Null(part.Material));
            Assert.Empty(scene.SceneRoot.Models.OfType<Light>());
        }

        [Fact]
        public void MeshesColladaF2ScattersTheMeshesAndMovesThemBack()
        {
            using (WindowDriver w = WindowDriver.Open(() => new MeshesCollada()))
            {
                w.Frame();
                w.Key(Keys.F2);
                Scene scene = (Scene)w.Field("scene");
                List<Vector3d> home = (List<Vector3d>)w.Field("finPos");
                Assert.NotEmpty(scene.Meshes);
                Assert.NotEqual(home[0], scene.Meshes[0].Position);

                for (int i = 0; i < 700; i++) w.Call("Dibuja");

                for (int i = 0; i < home.Count; i++)
                    Assert.True((scene.Meshes[i].Position - home[i]).Length < 0.2, scene.Meshes[i].Position.ToString());
                byte[] frame = w.Frame();
                Assert.Contains(Enumerable.Range(0, frame.Length / 4), i => frame[i * 4] < 128);
            }
        }
    }
}
