// Stand-in for ShatterToolkit (mesh shattering): Split cuts the object's BoxCollider box along planes into clone pieces
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ShatterToolkit
{
	public class ShatterTool : MonoBehaviour
	{
		// Each plane cuts every piece it crosses, on the axis its normal mostly points along.
		public void Split(Plane[] planes)
		{
			var col = GetComponent<BoxCollider>();
			var boxes = new List<Bounds> { col.bounds };
			foreach (var p in planes) boxes = boxes.SelectMany(b => Cut(b, p)).ToList();
			if (boxes.Count < 2) return;
			var s = transform.localScale;
			var pieces = boxes.Select(b =>
			{
				var go = Instantiate(gameObject, transform.parent);
				go.name = name.EndsWith("(Piece)") ? name : name + "(Piece)";
				var c = go.GetComponent<BoxCollider>();
				go.transform.position = b.center - c.center;
				c.size = new Vector3(b.size.x / s.x, b.size.y / s.y, b.size.z / s.z);
				return go;
			}).ToArray();
			SendMessage("PostSplit", pieces);
			Destroy(gameObject);
		}

		static IEnumerable<Bounds> Cut(Bounds b, Plane p)
		{
			int a = 0;
			for (int i = 1; i < 3; i++) if (Mathf.Abs(p.normal[i]) > Mathf.Abs(p.normal[a])) a = i;
			float at = b.center[a] - p.GetDistanceToPoint(b.center) / p.normal[a];
			if (at <= b.min[a] + 1e-5f || at >= b.max[a] - 1e-5f) { yield return b; yield break; }
			Vector3 lo = b.min, hi = b.max, mid = hi;
			mid[a] = at;
			yield return new Bounds((lo + mid) / 2, mid - lo);
			mid = lo;
			mid[a] = at;
			yield return new Bounds((mid + hi) / 2, hi - mid);
		}
	}
}
