using UnityEngine;

/// <summary>
/// Water surface mesh: a strip from 0 to twice width (Water gives half the span to cover) and from 0
/// up to height, its top edge a small sine wave that travels one wavelength per period.
/// </summary>
public class WaveMesh : MonoBehaviour
{
    public float width;
    public float height;
    public float period;

    private const int segments = 40;
    private const float amplitude = 0.1f;
    private const float waveLength = 2f;

    void Update()
    {
        Vector3[] vertices = new Vector3[(segments + 1) * 2];
        int[] triangles = new int[segments * 6];
        for (int i = 0; i <= segments; i++)
        {
            float x = 2f * width * i / segments;
            float wave = amplitude * Mathf.Sin(2f * Mathf.PI * (x / waveLength - Time.time / period));
            vertices[i * 2] = new Vector3(x, 0, 0);
            vertices[i * 2 + 1] = new Vector3(x, height + wave, 0);
        }
        for (int i = 0; i < segments; i++)
        {
            int v = i * 2;
            triangles[i * 6] = v;
            triangles[i * 6 + 1] = v + 1;
            triangles[i * 6 + 2] = v + 2;
            triangles[i * 6 + 3] = v + 1;
            triangles[i * 6 + 4] = v + 3;
            triangles[i * 6 + 5] = v + 2;
        }

        Mesh mesh = GetComponent<MeshFilter>().mesh;
        mesh.vertices = vertices;
        mesh.triangles = triangles;
    }
}
