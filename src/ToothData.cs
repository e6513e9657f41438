/*
 * Loads per-tooth geometry, stored as meshes in prefab resources, once, plus two spreadsheets.
 * The() creates the single instance and calls LoadData. For each of the seven tooth positions,
 * LoadData reads a reference frame into info through LoadInfo and a set of arrow anchors into
 * arrowInf through LoadArrows, for both the lower and the upper tooth. Each reading takes a child
 * mesh's first three vertices as a point and two edges.
 */
using Priralin;
using System;
using UnityEngine;

public class ArrowData
{
    public string name;

    public Vector3 thePoint;

    public Vector3 outDirection;

    public Vector3 camDirection;
}
public class ArrowInfo
{
    public int numArrows;
    public ArrowData[] arrows;
    /// <summary>
    /// Replaces any earlier array with num fresh entries; 0 leaves an empty array.
    /// </summary>
    public void SetNumArrows(int num)
    {
        this.numArrows = num;
        this.arrows = new ArrowData[this.numArrows];
        for (int i = 0; i < this.numArrows; i++)
        {
            this.arrows[i] = new ArrowData();
        }
    }
}

public class ToothData
{
    public const int NUM_PER_SIDE = 7;
    public const int NUM_INFOS = 14;
    public const int NUM_TEETH = 28;
    public static ToothData instance;
    public Spreadsheet toothInfoSheet;
    public Spreadsheet dentalTermsSheet;

    /// <summary>
    /// Both arrays share one layout: indexes 0 to 6 hold lower teeth LL1 to LL7, and 7 to 13 hold
    /// upper teeth UL1 to UL7, as written by LoadData.
    /// </summary>
    public ToothInfo[] info = new ToothInfo[NUM_INFOS];
    public ArrowInfo[] arrowInf = new ArrowInfo[NUM_INFOS];
    public ToothData()
    {
        for (int i = 0; i < NUM_INFOS; i++)
        {
            this.info[i] = new ToothInfo();
            this.arrowInf[i] = new ArrowInfo();
        }
    }

    public void LoadData()
    {
        for (int i = 0; i < NUM_PER_SIDE; i++)
        {
            int toothNumber = i + 1;
            this.LoadInfo("ToothData/Left/LL" + toothNumber + "/LL" + toothNumber + "_Point", i);
            this.LoadInfo("ToothData/Left/UL" + toothNumber + "/UL" + toothNumber + "_Point", NUM_PER_SIDE + i);
            this.LoadArrows("ToothData/Left/LL" + toothNumber + "/LL" + toothNumber + "_ArrowPoints", i);
            this.LoadArrows("ToothData/Left/UL" + toothNumber + "/UL" + toothNumber + "_ArrowPoints", NUM_PER_SIDE + i);
        }

        toothInfoSheet = Spreadsheet.FromResourcePath("ToothData/ToothInfo");
        dentalTermsSheet = Spreadsheet.FromResourcePath("ToothData/DentalTerms");
    }

    public void LoadArrows(string fileName, int idx)
    {
        // The resource must exist: a failed load leaves gameObject null and the foreach throws.
        GameObject gameObject = Resources.Load(fileName) as GameObject;
        // Two passes use the same filter. The first counts children whose mesh has at least three
        // vertices, to size the array. The second fills it, so count stays within the array.
        int count = 0;
        foreach (Transform transform in gameObject.transform)
        {
            if (transform)
            {
                MeshFilter meshFilter = transform.GetComponent<MeshFilter>();
                if (meshFilter)
                {
                    Mesh sharedMesh = meshFilter.sharedMesh;
                    if (!sharedMesh)
                    {
                        sharedMesh = meshFilter.mesh;
                    }
                    if (sharedMesh && sharedMesh.vertexCount > 2)
                    {
                        count++;
                    }
                }
            }
        }
        this.arrowInf[idx].SetNumArrows(count);
        count = 0;
        foreach (Transform transform in gameObject.transform)
        {
            if (transform)
            {
                MeshFilter meshFilter = transform.GetComponent<MeshFilter>();
                if (meshFilter)
                {
                    Mesh sharedMesh = meshFilter.sharedMesh;
                    if (!sharedMesh)
                    {
                        sharedMesh = meshFilter.mesh;
                    }
                    if (sharedMesh && sharedMesh.vertexCount > 2)
                    {
                        this.arrowInf[idx].arrows[count].name = sharedMesh.name;
                        this.arrowInf[idx].arrows[count].thePoint = sharedMesh.vertices[0];
                        Vector3 edge1 = sharedMesh.vertices[1] - sharedMesh.vertices[0];
                        edge1.Normalize();
                        Vector3 edge2 = sharedMesh.vertices[2] - sharedMesh.vertices[0];
                        edge2.Normalize();
                        // The outward direction is the negated normal of the triangle formed by
                        // vertices 0, 1 and 2. camDirection remaps it as (-x, z, -y), so an out
                        // direction of (0, 0, 1) gives (0, 1, 0).
                        this.arrowInf[idx].arrows[count].outDirection = -Vector3.Cross(edge1, edge2);
                        this.arrowInf[idx].arrows[count].camDirection = new Vector3(-this.arrowInf[idx].arrows[count].outDirection.x, this.arrowInf[idx].arrows[count].outDirection.z, -this.arrowInf[idx].arrows[count].outDirection.y);
                        this.arrowInf[idx].arrows[count].outDirection.Normalize();
                        count++;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds a frame from the tooth's marker mesh: vertex 0 is the centre, the normalised edges to
    /// vertices 1 and 2 are up and side, and front is their cross product. If several children
    /// qualify, the last one wins. If none do, info keeps zero vectors.
    /// </summary>
    public void LoadInfo(string fileName, int idx)
    {
        GameObject gameObject = Resources.Load(fileName) as GameObject;
        foreach (Transform transform in gameObject.transform)
        {
            if (transform)
            {
                MeshFilter meshFilter = transform.GetComponent<MeshFilter>();
                if (meshFilter)
                {
                    Mesh sharedMesh = meshFilter.sharedMesh;
                    if (!sharedMesh)
                    {
                        sharedMesh = meshFilter.mesh;
                    }
                    if (sharedMesh && sharedMesh.vertexCount > 2)
                    {
                        this.info[idx].centrePoint = sharedMesh.vertices[0];
                        this.info[idx].upDirection = sharedMesh.vertices[1] - sharedMesh.vertices[0];
                        this.info[idx].upDirection.Normalize();
                        this.info[idx].sideDirection = sharedMesh.vertices[2] - sharedMesh.vertices[0];
                        this.info[idx].sideDirection.Normalize();
                        // Cross(side, up): side (1, 0, 0) and up (0, 1, 0) give front (0, 0, 1).
                        this.info[idx].frontDirection = Vector3.Cross(this.info[idx].sideDirection, this.info[idx].upDirection);
                        this.info[idx].frontDirection.Normalize();
                    }
                }
            }
        }
    }
    public void Update(float elapsed)
    {
     
    }

    /// <summary>
    /// Creates and loads the data on the first call; later calls reuse it.
    /// </summary>
    public static ToothData The()
    {
        if (instance == null)
        {
            instance = new ToothData();
            instance.LoadData();
        }
        if (instance == null)
        {
            Debug.LogError("ToothData creation failed");
            return null;
        }
        return instance;
    }
}
