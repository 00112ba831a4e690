/*
 * Builds a ribbon mesh behind a moving transform and fades it out. Update must be called each
 * frame. Every few calls it adds a quad from the last sampled position to the current one and
 * rebuilds the mesh from its linked lists. Each call it fades the per-segment colour list. Growth
 * stops when Finish is called or the vertex count passes MaxTrailLength. Once finished and faded,
 * the trail destroys its GameObject.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Trail
{
	/// <summary>
	/// The trail GameObject gets no parent here. Vertices are written in the parent's world
	/// positions, and xOffset sets the trail object's own position.
	/// </summary>
	public Trail(Transform parent, Material material, float decayTime, int roughness, bool softSourceEdges, float wid = 0.1f, float length = 50f, float xOffset = 0f)
	{
		this.MaxTrailLength = length;
		this.softSource = softSourceEdges;
		this.maxRough = roughness;
		this.rough = 0;
		this.decay = decayTime;
		this.par = parent;
		this.width = wid;
		this.m = material;
		this.trail = new GameObject("Trail");
		this.filter = this.trail.AddComponent<MeshFilter>();
		this.render = this.trail.AddComponent<MeshRenderer>();
		this.mesh = new Mesh();
		this.render.material = this.m;
		this.filter.mesh = this.mesh;
		this.trail.transform.localPosition = new Vector3(xOffset, 0f, 0f);
	}

	/// <summary>
	/// Assigning any value marks the trail dead and destroys its GameObject.
	/// </summary>
	public bool Dead
	{
		get
		{
			return this.dead;
		}
		set
		{
			this.dead = true;
			UnityEngine.Object.Destroy(this.trail);
		}
	}

	public void Finish()
	{
		this.finished = true;
	}

	public bool Finished
	{
		get
		{
			return this.finished;
		}
	}

	public void Update()
	{
		// MaxTrailLength is compared with the vertex count, four per segment. With 50, growth
		// stops once the 13th segment brings the count to 52.
		if (this.verts.Count > this.MaxTrailLength && !this.finished)
		{
			this.finished = true;
			return;
		}
		if (!this.finished)
		{
			// With roughness r, a segment is added on one call in r + 1; the calls between only
			// fade colours.
			if (this.rough > 0)
			{
				this.rough--;
			}
			else
			{
				// A zero prevPos means no segment exists yet, so the first quad spans the parent
				// position to itself.
				if (this.prevPos == Vector3.zero)
				{
					this.prevPos = this.par.position;
				}
				this.rough = this.maxRough;
				bool flipped = this.verts.Count % 4 != 0;
				// Each quad sits half the width either side of the parent's right axis, at the
				// previous and current positions.
				this.verts.AddLast(this.prevPos + ((!flipped) ? 1 : -1) * this.par.right * this.width / 2f);
				this.verts.AddLast(this.prevPos + ((!flipped) ? -1 : 1) * this.par.right * this.width / 2f);
				this.verts.AddLast(this.par.position + ((!flipped) ? -1 : 1) * this.par.right * this.width / 2f);
				this.verts.AddLast(this.par.position + ((!flipped) ? 1 : -1) * this.par.right * this.width / 2f);
				this.prevPos = this.par.position;
				// Soft source keeps the newest two colour entries clear and whitens the pair
				// before them. Otherwise the first 20 entries (10 segments) are clear and later
				// ones white.
				if (this.softSource)
				{
					if (this.cols.Count >= 4)
					{
						this.cols.Last.Value = Color.white;
						this.cols.Last.Previous.Value = Color.white;
					}
					this.cols.AddLast(Color.clear);
					this.cols.AddLast(Color.clear);
				}
				else if (this.cols.Count >= 20)
				{
					this.cols.AddLast(Color.white);
					this.cols.AddLast(Color.white);
				}
				else
				{
					this.cols.AddLast(Color.clear);
					this.cols.AddLast(Color.clear);
				}
				if (!flipped)
				{
					this.uvs.AddLast(new Vector2(1f, 0f));
					this.uvs.AddLast(new Vector2(0f, 0f));
					this.uvs.AddLast(new Vector2(0f, 1f));
					this.uvs.AddLast(new Vector2(1f, 1f));
				}
				else
				{
					this.uvs.AddLast(new Vector2(0f, 1f));
					this.uvs.AddLast(new Vector2(1f, 1f));
					this.uvs.AddLast(new Vector2(1f, 0f));
					this.uvs.AddLast(new Vector2(0f, 0f));
				}
				if (this.verts.Count < 4)
				{
					return;
				}
				int vertexCount = this.verts.Count;
				// Two triangles per quad, over the four vertices just added. The whole mesh is
				// copied from the lists on each new segment.
				this.tris.AddLast(vertexCount - 4);
				this.tris.AddLast(vertexCount - 3);
				this.tris.AddLast(vertexCount - 2);
				this.tris.AddLast(vertexCount - 4);
				this.tris.AddLast(vertexCount - 2);
				this.tris.AddLast(vertexCount - 1);
				Vector3[] vertices = new Vector3[vertexCount];
				Vector2[] uv = new Vector2[vertexCount];
				int[] triangles = new int[this.tris.Count];
				this.verts.CopyTo(vertices, 0);
				this.uvs.CopyTo(uv, 0);
				this.tris.CopyTo(triangles, 0);
				this.mesh.vertices = vertices;
				this.mesh.triangles = triangles;
				this.mesh.uv = uv;
				this.mesh.RecalculateBounds();
			}
		}
		if (this.cols.Count == 0)
		{
			return;
		}
		bool fading = false;
		LinkedListNode<Color> node = this.cols.First;
		// Fades each colour entry by deltaTime / decay, clamped at zero; with decay 2, a
		// full-alpha entry reaches zero in 2 s. fading records whether any entry still had alpha.
		do
		{
			if (node.Value.a > 0f)
			{
				Color value = node.Value;
				fading = true;
				value.a -= Mathf.Min(Time.deltaTime / this.decay, value.a);
				node.Value = value;
			}
			node = node.Next;
		}
		while (node != null);
		if (!fading && this.finished)
		{
			this.Dead = true;
		}
		else
		{
			// Mesh colours form a fixed gradient: the last vertex gets alpha 0.995 and each
			// earlier one 0.005 less, so with 52 vertices the first gets 0.74.
			Color[] colors = new Color[this.mesh.vertices.Length];
			float alpha = 1f;
			for (int i = colors.Length - 1; i >= 0; i--)
			{
				alpha -= 0.005f;
				colors[i] = new Color(1f, 1f, 1f, alpha);
			}
			this.mesh.colors = colors;
		}
	}

	public float MaxTrailLength = 50f;

	private LinkedList<Vector3> verts = new LinkedList<Vector3>();

	private LinkedList<Vector2> uvs = new LinkedList<Vector2>();

	private LinkedList<int> tris = new LinkedList<int>();

	/// <summary>
	/// Two entries per segment. They decide fading and when the trail dies, but do not feed the
	/// mesh colours.
	/// </summary>
	private LinkedList<Color> cols = new LinkedList<Color>();

	private Vector3 prevPos;

	private float width;

	private float decay;

	private Material m;

	private int rough;

	private int maxRough;

	private bool softSource;

	private Transform par;

	private GameObject trail;

	private MeshFilter filter;

	private MeshRenderer render;

	private Mesh mesh;

	public bool finished;

	private bool dead;
}
