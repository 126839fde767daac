/*
 * Blends a mesh filter's vertices linearly from StartMesh to EndMesh by Value, and redoes the
 * blend only on frames where Value has changed. Awake caches both source vertex arrays and sizes
 * the output from the filter's shared mesh, so both source meshes need at least that many
 * vertices.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
public class MeshMorpher : MonoBehaviour {

    public Mesh StartMesh;
    public Mesh EndMesh;

    public float Value;

    float oldValue;

    MeshFilter mf;
    Vector3[] vertices;
    Vector3[] startVerts;
    Vector3[] endVerts;

    void Awake(){
        mf = GetComponent<MeshFilter>();

        startVerts = StartMesh.vertices;
        endVerts = EndMesh.vertices;

        vertices = new Vector3[mf.sharedMesh.vertices.Length];

        Debug.Log(mf.sharedMesh.vertices.Length);
    }

    void Update() {
        if (!Mathf.Approximately(oldValue, Value)) {
            updateMesh();
        }
        oldValue = Value;
    }



    void updateMesh(){
        for (int i = 0; i < vertices.Length; i++) {
            // Value 0 gives StartMesh, 1 gives EndMesh, and 0.25 moves each vertex a quarter of
            // the way.
            vertices[i].x = startVerts[i].x * (1 - Value) + endVerts[i].x * Value;
            vertices[i].y = startVerts[i].y * (1 - Value) + endVerts[i].y * Value;
            vertices[i].z = startVerts[i].z * (1 - Value) + endVerts[i].z * Value;

        }

        mf.mesh.vertices = vertices;
        mf.mesh.RecalculateBounds();
    }
}
