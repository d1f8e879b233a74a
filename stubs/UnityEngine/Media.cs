// Stand-in for the Unity engine (UnityEngine): sound, textures, the movie read through WWW, and
// meshes. Not the engine: nothing is drawn or heard; a movie's picture size is read from the Theora
// header of its Ogg data, and meshes are combined as plain vertex and triangle lists.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine {

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;

		public bool isPlaying { get; private set; }

		public void Play() {
			this.isPlaying = true;
		}
	}

	public class Texture : Object {
	}

	public class GUITexture : Behaviour {
		public Texture texture;
		public Rect pixelInset;
	}

	public class MovieTexture : Texture {
		private static readonly byte[] theoraHeader = { 0x80, (byte)'t', (byte)'h', (byte)'e', (byte)'o', (byte)'r', (byte)'a' };

		internal MovieTexture(byte[] data) {
			int header = data.AsSpan().IndexOf(theoraHeader);
			// The identification header holds the picture width at byte 14 and height at 17, 24-bit big-endian
			if (header >= 0 && header + 20 <= data.Length) {
				this.width = data[header + 14] << 16 | data[header + 15] << 8 | data[header + 16];
				this.height = data[header + 17] << 16 | data[header + 18] << 8 | data[header + 19];
				this.isReadyToPlay = true;
			}
		}

		public int width { get; }

		public int height { get; }

		public bool isReadyToPlay { get; }

		public AudioClip audioClip { get; } = new AudioClip();

		public bool isPlaying { get; private set; }

		public void Play() {
			this.isPlaying = true;
		}
	}

	// Reads the bytes at url: http or https, file://, or a plain path
	public class WWW {
		public WWW(string url) {
			byte[] data;
			if (url.StartsWith("http://") || url.StartsWith("https://")) {
				using (HttpClient client = new HttpClient()) {
					data = client.GetByteArrayAsync(url).Result;
				}
			} else {
				data = File.ReadAllBytes(url.StartsWith("file://") ? new Uri(url).LocalPath : url);
			}
			this.movie = new MovieTexture(data);
		}

		public MovieTexture movie { get; }
	}

	public class Mesh : Object {
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];

		// Each instance's vertices through its matrix, one after another; its triangles are offset by
		// the vertices before them
		public void CombineMeshes(CombineInstance[] combine) {
			List<Vector3> allVertices = new List<Vector3>();
			List<int> allTriangles = new List<int>();
			foreach (CombineInstance instance in combine) {
				if (instance.mesh == null) {
					continue;
				}
				foreach (int index in instance.mesh.triangles) {
					allTriangles.Add(allVertices.Count + index);
				}
				foreach (Vector3 vertex in instance.mesh.vertices) {
					allVertices.Add(instance.transform.MultiplyPoint(vertex));
				}
			}
			this.vertices = allVertices.ToArray();
			this.triangles = allTriangles.ToArray();
		}
	}

	public struct CombineInstance {
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	public class MeshFilter : Component {
		public Mesh sharedMesh;

		public Mesh mesh {
			get { return this.sharedMesh; }
			set { this.sharedMesh = value; }
		}
	}
}
