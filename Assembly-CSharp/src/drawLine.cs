/*
 * Draws red lines through linePositions in screen-pixel space after the camera renders, using
 * immediate-mode GL. A shared, hidden material is built on first use. Each pair of neighbouring
 * points is drawn as five slightly offset lines, giving a thicker stroke.
 */
using UnityEngine;

public class drawLine : MonoBehaviour {
	 
	public Transform[] myTransforms;
	public float z = 1f;
	
	public static Material lineMaterial;
	
	private Vector3[] linePositions;
	
	void OnEnable () {
		// Sized from myTransforms when enabled; changing that array later needs a re-enable to
		// match.
		linePositions = new Vector3[myTransforms.Length];
	}
	
	void OnPostRender()
	{
		// Cheap after the first call, since it builds the material only when the static field is
		// empty.
		CreateLineMaterial();
		GL.PushMatrix();
		lineMaterial.SetPass(0);
		// Switches to pixel coordinates, so positions are screen pixels with the origin at bottom
		// left.
		GL.LoadPixelMatrix();
		GL.Begin(GL.LINES);
		GL.Color(Color.red);
		// Stops one short so i + 1 stays in range; fewer than two points draw nothing.
		for(int i = 0; i < linePositions.Length - 1; i++)
		{
			// GL.LINES takes vertices in pairs, so the ten calls below make five segments from
			// point i to i + 1.
			GL.Vertex3(linePositions[i].x, linePositions[i].y, z);
			GL.Vertex3(linePositions[i + 1].x, linePositions[i + 1].y, z);
			GL.Vertex3(linePositions[i].x + 0.1f, linePositions[i].y + 0.1f, z);
			GL.Vertex3(linePositions[i + 1].x - 0.1f, linePositions[i + 1].y - 0.1f, z);
			GL.Vertex3(linePositions[i].x, linePositions[i].y, z);
			GL.Vertex3(linePositions[i + 1].x + 0.01f, linePositions[i + 1].y + 0.1f, z);
			GL.Vertex3(linePositions[i].x, linePositions[i].y, z);
			GL.Vertex3(linePositions[i + 1].x, linePositions[i + 1].y + 0.1f, z);
			GL.Vertex3(linePositions[i].x, linePositions[i].y, z);
			GL.Vertex3(linePositions[i + 1].x + 0.01f, linePositions[i + 1].y, z);
		}
		GL.End();
		GL.PopMatrix();
	}
	
	
	static void CreateLineMaterial()
	{
		if(!lineMaterial)
		{
			// Alpha-blended, no depth write, no culling and vertex colours, so GL.Color tints the
			// lines.
			lineMaterial = new Material( "Shader \"Lines/Colored Blended\" {" + "SubShader { Pass { " + 
				"    Blend SrcAlpha OneMinusSrcAlpha " + "    ZWrite Off Cull Off Fog { Mode Off } " + 
				"    BindChannels {" + "      Bind \"vertex\", vertex Bind \"color\", color }" + "} } }" );
			// Keeps the runtime material out of the hierarchy and unsaved with the scene.
			lineMaterial.hideFlags = HideFlags.HideAndDontSave;
			lineMaterial.shader.hideFlags = HideFlags.HideAndDontSave;
		}
	}
}
