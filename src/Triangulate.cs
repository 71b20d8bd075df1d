/*
 * Ear-clipping triangulation of a simple polygon in the x-y plane that returns index triples into
 * the input list. The sign of the area picks a working vertex order that makes the outline
 * counter-clockwise. Points then keeps finding three consecutive vertices that form a convex
 * triangle with no other remaining vertex inside. It emits that triangle and removes the middle
 * vertex. z is ignored throughout.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Triangulate {
    public static int[] Points(Vector3[] points) {
        return Points(points.ToList());
    }

    public static int[] Points(List<Vector3> points) {
      List<int> indices = new List<int>();
      int n = points.Count;
      // Fewer than three points can't form a triangle, so an empty array is returned.
      if (n < 3) {
          return indices.ToArray();
      }
      int[] vertex = new int[n];
      if (Area(points) > 0) {
          for (int v = 0; v < n; v++) {
              vertex[v] = v;
          }
      } else {
          for (int v = 0; v < n; v++) {
              vertex[v] = (n - 1) - v;
          }
      }
      int nv = n;
      // If 2·nv attempts in a row find no ear, the triangles found so far are returned.
      int count = 2 * nv;
      int m = 0;
      for (int v = nv - 1; nv > 2;) {
          if ((count--) <= 0) {
              return indices.ToArray();
          }
          int u = v;
          if (nv <= u) {
              u = 0;
          }
          v = u + 1;
          if (nv <= v) {
              v = 0;
          }
          int w = v + 1;
          if (nv <= w) {
              w = 0;
          }
          if (Snip(points,u,v,w,nv,vertex)) {
              int a = vertex[u];
              int b = vertex[v];
              int c = vertex[w];
              indices.Add(a);
              indices.Add(b);
              indices.Add(c);
              m++;
              // Removes the clipped middle vertex by shifting later entries left, so [0,1,2,3]
              // with v = 1 becomes [0,2,3].
              int s = v;
              for (int q = v + 1; q < nv; q++)
              {
                  vertex[s] = vertex[q];
                  s++;
              }
              nv--;
              count = 2 * nv;
          }
      }
      // Reversing the whole list also reverses each triple, which flips every triangle's winding
      // relative to the working order.
      indices.Reverse();
      return indices.ToArray();
    }

    private static float Area(List<Vector3> points) {
        int n = points.Count;
        float A = 0.0f;
        for (int p = n - 1, q = 0; q < n; p = q++) {
            Vector3 pVal = points[p];
            Vector3 qVal = points[q];
            A += pVal.x * qVal.y - qVal.x * pVal.y;
        }
        return (A * 0.5f);
    }

    private static bool Snip(List<Vector3> points, int u, int v, int w, int n, int[] V) {
        int p;
        Vector3 A = points[V[u]];
        Vector3 B = points[V[v]];
        Vector3 C = points[V[w]];
        // A cross product below Epsilon means the corner at B is reflex or collinear, so this
        // triangle is not an ear.
        if (Mathf.Epsilon > (((B.x - A.x) * (C.y - A.y)) - ((B.y - A.y) * (C.x - A.x)))) {
          return false;
        }
        for (p = 0; p < n; p++) {
          if ( ((p == u) || (p == v)) || (p == w)) {
              continue;
          }

          Vector3 Pval = points[V[p]];
          if (InsideTriangle(A,B,C,Pval)) {
              return false;
          }
        }
        return true;
    }

    private static bool InsideTriangle(Vector2 A, Vector2 B, Vector2 C, Vector2 P) {
        float ax, ay, bx, by, cx, cy, apx, apy, bpx, bpy, cpx, cpy;
        float cCrossAP, bCrossCP, aCrossBP;
        ax = C.x - B.x; ay = C.y - B.y;
        bx = A.x - C.x; by = A.y - C.y;
        cx = B.x - A.x; cy = B.y - A.y;
        apx = P.x - A.x; apy = P.y - A.y;
        bpx = P.x - B.x; bpy = P.y - B.y;
        cpx = P.x - C.x; cpy = P.y - C.y;
        aCrossBP = ax * bpy - ay * bpx;
        cCrossAP = cx * apy - cy * apx;
        bCrossCP = bx * cpy - by * cpx;
        // Points exactly on an edge count as inside and block the ear.
        return ((aCrossBP >= 0f) && (bCrossCP >= 0f) && (cCrossAP >= 0f));
    }
}
