/*
 * Tests single parts without Host commands: the SoundManager's effect pool, track fades and volume
 * changes, arrow placement, material loading, rebuilding solid tooth objects, and ToothData built
 * from the shipped Resources files. Sound tests rebuild the singleton each time and read its
 * private effect pool by reflection.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class PartsTests
{
	/// <summary>
	/// Clearing the singleton makes The() build a fresh manager; track 0 loads as "Welcome" and
	/// track 1 as "Collect", the names the asserts check.
	/// </summary>
	static SoundManager NewSoundManager ()
	{
		SoundManager.instance = null;
		SoundManager sound = SoundManager.The ();
		sound.BackgroundNames = new [] { "Sounds/Welcome", "Sounds/Collect" };
		return sound;
	}

	static AudioSource[] EffectSources (SoundManager sound)
	{
		// Renaming the private field playingSfx breaks this lookup only at run time.
		return (AudioSource[])typeof (SoundManager).GetField ("playingSfx", BindingFlags.NonPublic | BindingFlags.Instance).GetValue (sound);
	}

	[Fact]
	public void EffectsFillThePoolThenStealRoundRobinButNeverALoopingSource ()
	{
		SoundManager sound = NewSoundManager ();
		AudioSource[] sources = EffectSources (sound);
		for (int effect = 0; effect < 6; effect++) {
			sound.PlaySFX (effect, 0.5f);
		}
		string[] clips = sources.Select (source => source.clip.name).ToArray ();
		// Six effects leave every source in the pool playing.
		Assert.All (sources, source => Assert.True (source.isPlaying));

		// Without the third argument a full pool is left untouched: every clip name stays as it
		// was.
		sound.PlaySFX (SoundManager.SFX_SMALLCOLLECT, 1);
		Assert.Equal (clips, sources.Select (source => source.clip.name));

		// With the third argument true an effect takes over a source, starting at source 0.
		sound.PlaySFX (SoundManager.SFX_SMALLCOLLECT, 1, true);
		Assert.Equal ("SmallCollect", sources [0].clip.name);
		sources [1].loop = true;
		// A looping source is passed over: source 1 keeps its clip and keeps playing, and source 2
		// ends up with SmallCollect.
		sound.PlaySFX (SoundManager.SFX_SMALLCOLLECT, 1, true);
		Assert.Equal (clips [1], sources [1].clip.name);
		Assert.True (sources [1].isPlaying);
		sound.PlaySFX (SoundManager.SFX_SMALLCOLLECT, 1, true);
		Assert.Equal ("SmallCollect", sources [2].clip.name);
	}

	[Fact]
	public void TrackSwitchFadesOutThenFadesNewTrackIn ()
	{
		SoundManager sound = NewSoundManager ();
		sound.PlayBackground (0, 0, 0.6f, true);
		AudioSource music = sound.PlayingBackground;
		Assert.Equal (0.6f, music.volume);

		sound.PlayBackground (1, 2, 0.8f, true);
		sound.UpdateSoundManager (1);
		Assert.Equal ("Welcome", music.clip.name);
		// Fading out over 2 s from 0.6 drops 0.3 per second: after 1 s the old track is at 0.3.
		Assert.Equal (0.3f, music.volume, 4);
		sound.UpdateSoundManager (1.5f);
		// At 2.5 s the fade-out is done: the new clip is loaded at volume 0.
		Assert.Equal ("Collect", music.clip.name);
		Assert.Equal (0, music.volume);
		// Track 1 fades in over 2 s
		sound.UpdateSoundManager (1);
		Assert.Equal (0.4f, music.volume, 4);
		sound.UpdateSoundManager (1.5f);
		// Fading in toward 0.8 over 2 s gains 0.4 per second: 0.4 after 1 s, then held at 0.8
		// rather than overshooting to 1.0.
		Assert.Equal (0.8f, music.volume, 4);

		// Asking for the playing track again cancels a pending switch
		sound.PlayBackground (0, 2, 0.8f, true);
		sound.PlayBackground (1, 2, 0.8f, true);
		sound.UpdateSoundManager (3);
		Assert.Equal ("Collect", music.clip.name);
		// After 3 s nothing has switched: track 1 still plays at 0.8.
		Assert.Equal (0.8f, music.volume, 4);
	}

	[Fact]
	public void ChangeVolumeStepsAtFadeSpeedThenSnapsToTargetAndStops ()
	{
		SoundManager sound = NewSoundManager ();
		sound.PlayBackground (0, 0, 0.6f, true);
		AudioSource music = sound.PlayingBackground;

		sound.ChangeVolume (0.2f, 0.2f);
		sound.UpdateSoundManager (1);
		// From 0.6 the volume drops 0.2 per second: 0.4 after 1 s, then 0.4 − 0.18 = 0.22 after
		// 0.9 s more.
		Assert.Equal (0.4f, music.volume, 4);
		sound.UpdateSoundManager (0.9f);
		Assert.Equal (0.22f, music.volume, 4);
		sound.UpdateSoundManager (0.9f);
		// A further 0.18 step would reach 0.04, so the volume snaps exactly to the 0.2 target and
		// then stays there.
		Assert.Equal (0.2f, music.volume);
		sound.UpdateSoundManager (1);
		Assert.Equal (0.2f, music.volume);
	}

	[Fact]
	public void SoundOffSilencesEffectsAndMusic ()
	{
		SoundManager sound = NewSoundManager ();
		game.SOUND_OFF = true;
		try {
			sound.PlaySFX (SoundManager.SFX_POSITIVE0, 1);
			sound.PlayBackground (0, 0, 0.6f, true);
		} finally {
			// SOUND_OFF is static, so it is reset even if a call throws, keeping it from reaching
			// later tests.
			game.SOUND_OFF = false;
		}
		Assert.All (EffectSources (sound), source => Assert.False (source.isPlaying));
		Assert.False (sound.PlayingBackground.isPlaying);
	}

	[Theory]
	[InlineData (RenderObject_Arrow.ARROWTYPE_ENAMEL, 0.5f)]
	[InlineData (RenderObject_Arrow.ARROWTYPE_DENTINE, 2f)]
	public void ArrowHangsUnderItsFillingObjectAtItsScale (int type, float scale)
	{
		Tooth tooth = new Tooth { toothNumber = 6 };
		tooth.StartRendering ();
		RenderObject_Arrow arrow = new RenderObject_Arrow (tooth, type, scale);
		arrow.StartRendering ();

		// A dentine arrow hangs under the amalgam object, an enamel arrow under the composite
		// object.
		RenderObject_Tooth holder = type == RenderObject_Arrow.ARROWTYPE_DENTINE ? tooth.amalgamObject : tooth.compositeObject;
		Assert.Same (holder.gameObject.transform, arrow.gameObject.transform.parent);
		Assert.Equal (new Vector3 (scale, scale, scale), arrow.gameObject.transform.localScale);
	}

	[Fact]
	public void LoadMaterialBuildsFromShaderAndTextureOrLogsAMissingTexture ()
	{
		RenderObject_LoadedMesh mesh = new RenderObject_LoadedMesh ("Models/Arrow");
		Material material = mesh.LoadMaterial ("Graphics/BlankWhite");
		Assert.Equal ("BlankWhite", material.mainTexture.name);
		Assert.Equal ("Tex", material.shader.name);

		TextWriter console = Console.Error;
		StringWriter errors = new StringWriter ();
		Console.SetError (errors);
		try {
			// A missing texture yields null and an error line on the error stream instead of an
			// exception.
			Assert.Null (mesh.LoadMaterial ("Graphics/Missing"));
		} finally {
			Console.SetError (console);
		}
		Assert.Contains ("Error loading texture Graphics/Missing", errors.ToString ());
		// A dentine arrow's material is named Mat_Dentine even when it is asked for BlankWhite.
		Assert.Equal ("Mat_Dentine", new RenderObject_Arrow (null, RenderObject_Arrow.ARROWTYPE_DENTINE).LoadMaterial ("Graphics/BlankWhite").name);
	}

	[Fact]
	public void SetSolidRebuildsARenderingObjectAndLeavesAStoppedOneStopped ()
	{
		Tooth tooth = new Tooth { toothNumber = 6 };
		tooth.StartRendering ();
		GameObject enamel = tooth.compositeObject.gameObject;

		tooth.MakeEnamelSolid (false);
		// The old enamel GameObject now reads false, and the composite object holds a new one that
		// reads true.
		Assert.False (enamel);
		Assert.True (tooth.compositeObject.gameObject);

		tooth.amalgamObject.StopRendering ();
		tooth.MakeDentineSolid (false);
		// A stopped object is not rebuilt: its gameObject stays null.
		Assert.Null (tooth.amalgamObject.gameObject);
	}

	[Fact]
	public void ToothDataBuildsFrameAndArrowsFromTheShippedFiles ()
	{
		// Index 12 is upper tooth 6
		string folder = Path.Combine (AppContext.BaseDirectory, "Resources", "ToothData");
		Vector3[] point = Vertices (Path.Combine (folder, "Left", "UL6", "UL6_Point.obj"));
		Vector3[] arrow = Vertices (Path.Combine (folder, "Left", "UL6", "UL6_ArrowPoints.obj"));
		ToothData data = ToothData.The ();

		ToothInfo info = data.info [12];
		// Expected values come straight from the files: vertex 0 is the centre, and the directions
		// from it to vertices 1 and 2 give up and side.
		Vector3 up = (point [1] - point [0]).normalized, side = (point [2] - point [0]).normalized;
		Assert.Equal (point [0], info.centrePoint);
		Assert.Equal (up, info.upDirection);
		Assert.Equal (side, info.sideDirection);
		Assert.Equal (Vector3.Cross (side, up).normalized, info.frontDirection);

		ArrowInfo arrows = data.arrowInf [12];
		Assert.Equal (new [] { "Enamel", "Dentine" }, arrows.arrows.Select (a => a.name));
		for (int n = 0; n < 2; n++) {
			Vector3 origin = arrow [3 * n];
			// Each arrow uses three vertices, an origin and two more; its normal is the negated
			// cross of the two edge directions, and its camera direction is that normal as (−x, z,
			// −y).
			Vector3 normal = -Vector3.Cross ((arrow [3 * n + 1] - origin).normalized, (arrow [3 * n + 2] - origin).normalized);
			Assert.Equal (origin, arrows.arrows [n].thePoint);
			Assert.Equal (normal.normalized, arrows.arrows [n].outDirection);
			Assert.Equal (new Vector3 (-normal.x, normal.z, -normal.y), arrows.arrows [n].camDirection);
		}

		// Each sheet has one row per line of its text file.
		Assert.Equal (File.ReadAllLines (Path.Combine (folder, "ToothInfo.txt")).Length, data.toothInfoSheet.rows.Count);
		Assert.Equal (File.ReadAllLines (Path.Combine (folder, "DentalTerms.txt")).Length, data.dentalTermsSheet.rows.Count);
	}

	static Vector3[] Vertices (string file)
	{
		// Takes every "v " line in file order, whether or not an "o" line comes first, unlike
		// LoadModel.
		return File.ReadLines (file).Where (line => line.StartsWith ("v ")).Select (line => {
			float[] xyz = line.Substring (2).Split (' ').Select (word => float.Parse (word, System.Globalization.CultureInfo.InvariantCulture)).ToArray ();
			return new Vector3 (xyz [0], xyz [1], xyz [2]);
		}).ToArray ();
	}
}
