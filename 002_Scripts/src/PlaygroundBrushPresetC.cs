/*
 * Holds one named brush preset as plain serialized fields; it has no behaviour of its own.
 */
using UnityEngine;
using ParticlePlayground;

public class PlaygroundBrushPresetC : MonoBehaviour {

	public string presetName = "Brush";
	public Texture2D texture;
	public float scale = 1;
	public float distance = 10000;
	public float spacing = 0.1F;
	public BRUSHDETAILC detail;
	public bool exceedMaxStopsPaint;
}
