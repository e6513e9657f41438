/*
 * Represents one tooth as up to four RenderObject_Tooth instances: a composite-variant model, an
 * amalgam-variant model, and a dentine model for each filling that game reports for the tooth.
 * StartRendering builds them from the resource paths produced by CompositeModelName and
 * AmalgamModelName. DropAway, ChangeLOD and Update then pass the same request to whichever of them
 * exist, so each tolerates unbuilt objects.
 */
using Priralin;
using UnityEngine;

public class Tooth
{
    public bool upper;
    public bool right;
    public int toothNumber;
    public RenderObject_Tooth compositeObject;
    public RenderObject_Tooth amalgamObject;
    public RenderObject_Tooth dentineObjectComp;
    public RenderObject_Tooth dentineObjectAmal;
    public int currentLOD;

    /// <summary>
    /// Both sides share the Left folder; right only feeds the filling lookup. For example, upper
    /// tooth 3 with a composite gives ToothModels/Left/UL3/UL3_Composite, and without one gives
    /// ToothModels/Left/UL3/UL3_NoFilling.
    /// </summary>
    public string CompositeModelName()
    {
        string path = "ToothModels/Left/";
        string toothName = string.Empty;
        if (this.upper)
        {
            toothName = "UL" + this.toothNumber;
        }
        else
        {
            toothName = "LL" + this.toothNumber;
        }
        path = path + toothName + "/" + toothName;
        if (game.HasComposite(upper, toothNumber, right))
        {
            path = path + "_Composite";
        }
        else
        {
            path = path + "_NoFilling";
        }
        return path;
    }

    public string AmalgamModelName()
    {
        string path = "ToothModels/Left/";
        string toothName = string.Empty;
        if (this.upper)
        {
            toothName = "UL" + this.toothNumber;
        }
        else
        {
            toothName = "LL" + this.toothNumber;
        }
        path = path + toothName + "/" + toothName;
        if (game.HasAmalgam(upper, toothNumber, right))
        {
            path = path + "_Amalgam";
        }
        else
        {
            path = path + "_NoFilling";
        }
        return path;
    }

    /// <summary>
    /// The composite and amalgam objects are always built and started. The dentine objects exist
    /// only when game reports that filling, and they are created here without StartRendering. Their
    /// path adds _Dentine, for example ToothModels/Left/LL2/LL2_Amalgam_Dentine.
    /// </summary>
    public void StartRendering()
    {
        this.compositeObject = new RenderObject_Tooth(CompositeModelName(), this);
        this.compositeObject.StartRendering();
        this.amalgamObject = new RenderObject_Tooth(AmalgamModelName(), this);
        this.amalgamObject.StartRendering();

        if (game.HasAmalgam(upper, toothNumber, right))
        {
            this.dentineObjectAmal = new RenderObject_Tooth(AmalgamModelName() + "_Dentine", this);
            this.dentineObjectAmal.onlyInHigh = true;
            this.dentineObjectAmal.explodeEffect = 1;
        }
        if (game.HasComposite(upper, toothNumber, right))
        {
            this.dentineObjectComp = new RenderObject_Tooth(CompositeModelName() + "_Dentine", this);
            this.dentineObjectComp.onlyInHigh = true;
            this.dentineObjectComp.explodeEffect = 1;
        }
    }

    /// <summary>
    /// Affects the amalgam-variant object only; neither dentine object is touched.
    /// </summary>
    public void MakeDentineSolid(bool solid = true)
    {
        if (this.amalgamObject != null)
        {
            this.amalgamObject.SetSolid(solid);
        }
    }

    public void MakeEnamelSolid(bool solid = true)
    {
        if (this.compositeObject != null)
        {
            this.compositeObject.SetSolid(solid);
        }
    }

    /// <summary>
    /// drop true sends all four parts away. drop false keeps only the set matching
    /// MapOverlay.showMode: composite parts go in SHOWMODE_AMALGAM, amalgam parts go in
    /// SHOWMODE_COMPOSITE, and any other mode keeps all of them.
    /// </summary>
    public void DropAway(bool drop = true)
    {
        if (drop)
        {
            if (this.compositeObject != null)
            {
                this.compositeObject.dropAway = true;
            }
            if (this.amalgamObject != null)
            {
                this.amalgamObject.dropAway = true;
            }
            if (this.dentineObjectAmal != null)
            {
                this.dentineObjectAmal.dropAway = true;
            }
            if (this.dentineObjectComp != null)
            {
                this.dentineObjectComp.dropAway = true;
            }
            return;
        }
        if (this.compositeObject != null)
        {
            this.compositeObject.dropAway = (MapOverlay.showMode == MapOverlay.SHOWMODE_AMALGAM);
        }
        if (this.dentineObjectComp != null)
        {
            this.dentineObjectComp.dropAway = (MapOverlay.showMode == MapOverlay.SHOWMODE_AMALGAM);
        }
        if (this.amalgamObject != null)
        {
            this.amalgamObject.dropAway = (MapOverlay.showMode == MapOverlay.SHOWMODE_COMPOSITE);
        }
        if (this.dentineObjectAmal != null)
        {
            this.dentineObjectAmal.dropAway = (MapOverlay.showMode == MapOverlay.SHOWMODE_COMPOSITE);
        }
    }

    /// <summary>
    /// currentLOD starts at 0, so a first ChangeLOD(0) forwards nothing; a repeated level is
    /// skipped as well.
    /// </summary>
    public void ChangeLOD(int lod)
    {
        if (lod != this.currentLOD)
        {
            if (this.compositeObject != null)
            {
                this.compositeObject.ChangeLOD(lod);
            }
            if (this.amalgamObject != null)
            {
                this.amalgamObject.ChangeLOD(lod);
            }
            if (this.dentineObjectComp != null)
            {
                this.dentineObjectComp.ChangeLOD(lod);
            }
            if (this.dentineObjectAmal != null)
            {
                this.dentineObjectAmal.ChangeLOD(lod);
            }
            this.currentLOD = lod;
        }
    }

    /// <summary>
    /// elapsed is not passed on; each part updates without it.
    /// </summary>
    public void Update(float elapsed)
    {
        if (compositeObject != null)
        {
            compositeObject.Update();
        }
        if (amalgamObject != null)
        {
            amalgamObject.Update();
        }
        if (this.dentineObjectComp != null)
        {
            this.dentineObjectComp.Update();
        }
        if (this.dentineObjectAmal != null)
        {
            this.dentineObjectAmal.Update();
        }
    }
}
