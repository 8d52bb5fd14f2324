/*
 * Blends per-ground surface values at a UV position using up to two splat textures. SetMaterial
 * takes the splat textures. SetGrounds supplies the ground list, whose order matches the eight
 * channels: r, g, b, a of the first texture, then of the second. UpdatePosition moves the sample
 * point. Every property getter calls Refresh, which resamples only when the position moved or a
 * new frame began. Nothing is computed until SetGrounds has run.
 */
using System.Collections.Generic;

using UnityEngine;

using Pelnevia.Downhill.Tracks.Grounds;

public class GroundSampler
{
    /// <summary>
    /// Property IDs are looked up once and shared, so material reads avoid string lookups.
    /// </summary>
    private static readonly int s_splatTex0Id = Shader.PropertyToID("_SplatTex0");
    private static readonly int s_splatTex1Id = Shader.PropertyToID("_SplatTex1");
    private static readonly int s_noiseTexId = Shader.PropertyToID("_NoiseTex");

    private Texture2D m_splatTex0;
    private Texture2D m_splatTex1;

    /// <summary>
    /// The list is stored by reference, not copied. Index i is weighted by splat channel i.
    /// </summary>
    private List<Ground> m_grounds;

    /// <summary>
    /// Sample position in texture UV space; SampleWeights scales it by texture width and height.
    /// </summary>
    private Vector2 m_position;
    /// <summary>
    /// Starts at 0, so the first Refresh in any frame after frame 0 resamples.
    /// </summary>
    private int m_lastSampleFrame;
    /// <summary>
    /// Not reset between samples, so it keeps the last winner when no channel is positive.
    /// </summary>
    private int m_dominantIndex;
    private Color m_tint;
    private float m_grip;
    private float m_drag;
    private float m_particleCount;
    private float m_dustParticleCount;
    private float m_particleWeight;
    private float m_particleSize;

    private GroundAudioGroup m_audioGroup;

    private bool[] m_groundValid;

    /// <summary>
    /// Always eight entries, one per splat channel across the two textures.
    /// </summary>
    private float[] m_weights = new float[8];
    
    private bool m_hasSplatTex0;
    private bool m_hasSplatTex1;
    private bool m_initialized;
    /// <summary>
    /// Starts true so the first Refresh after SetGrounds always samples.
    /// </summary>
    private bool m_dirty = true;

    public bool IsInitialized => m_initialized;

    /// <summary>
    /// Each getter refreshes first, so reading several values in one frame samples the texture only
    /// once.
    /// </summary>
    public GroundAudioGroup CurrentAudioGroup
    {
        get
        {
            Refresh();

            return m_audioGroup;
        }
    }

    public float Grip
    {
        get
        {
            Refresh();

            return m_grip;
        }
    }

    public float Drag
    {
        get
        {
            Refresh();

            return m_drag;
        }
    }

    public Color Tint
    {
        get
        {
            Refresh();

            return m_tint;
        }
    }

    public float ParticleCount
    {
        get
        {
            Refresh();

            return m_particleCount;
        }
    }

    public float DustParticleCount
    {
        get
        {
            Refresh();

            return m_dustParticleCount;
        }
    }

    public float ParticleWeight
    {
        get
        {
            Refresh();

            return m_particleWeight;
        }
    }

    public float ParticleSize
    {
        get
        {
            Refresh();

            return m_particleSize;
        }
    }

    /// <summary>
    /// Uses Manhattan distance: a move from (0.5, 0.5) to (0.502, 0.501) sums to 0.003, which is
    /// under the threshold. The stored position is then kept, so small steps add up until one
    /// exceeds the threshold.
    /// </summary>
    public void UpdatePosition(Vector2 position)
    {
        float magnitude = Mathf.Abs(this.m_position.x - position.x) + Mathf.Abs(this.m_position.y - position.y);
        this.m_dirty = (double) magnitude > 0.0039999997802078724;
        if (!this.m_dirty)
            return;
        this.m_position = position;
        this.Refresh();
    }

    /// <summary>
    /// A texture that is not a Texture2D makes the cast throw. A missing texture just clears its
    /// has-flag, and sampling then skips it.
    /// </summary>
    public void SetMaterial(Material groundMaterial)
    {
        Material material = groundMaterial;

        this.m_splatTex0 = (Texture2D) material.GetTexture(GroundSampler.s_splatTex0Id);
        this.m_splatTex1 = (Texture2D) material.GetTexture(GroundSampler.s_splatTex1Id);
        this.m_hasSplatTex0 = (Object) this.m_splatTex0 != (Object) null;
        this.m_hasSplatTex1 = (Object) this.m_splatTex1 != (Object) null;

        Texture2D texture2D = (Texture2D) material.GetTexture(GroundSampler.s_noiseTexId);
    }

    /// <summary>
    /// Null entries are flagged once here, so Refresh and SampleWeights can skip them without
    /// testing each frame.
    /// </summary>
    public void SetGrounds(List<Ground> grounds)
    {
        this.m_grounds = grounds;
        this.m_groundValid = new bool[this.m_grounds.Count];
        for (int index = 0; index < this.m_grounds.Count; ++index)
            this.m_groundValid[index] = (Object) this.m_grounds[index] != (Object) null;
        this.m_initialized = true;
    }

    /// <summary>
    /// Does nothing before SetGrounds. After that, it recomputes when the position moved or when
    /// the frame count passed the last sample frame.
    /// </summary>
    private void Refresh()
    {
        if (!this.m_initialized)
            return;

        if (this.m_dirty || Time.frameCount > this.m_lastSampleFrame)
        {
            this.SampleWeights(this.m_position);
            // Weights are not normalised. With r=0.75 and g=0.25 on grips 0.8 and 0.4, grip is 0.6
            // + 0.1 = 0.7, a true average only because the weights sum to 1.
            this.m_grip = this.m_drag = this.m_particleCount = this.m_dustParticleCount = this.m_particleWeight = this.m_particleSize = 0.0f;
            // The tint sum starts from a shared base colour rather than a literal, and weighted
            // ground colours are added to it.
            this.m_tint = CameraDefaults.EmptyColorSum;
            for (int index = 0; index < this.m_grounds.Count; ++index)
            {
                if (this.m_groundValid[index] && this.m_weights[index] > 0f)
                {
                    this.m_grip += this.m_weights[index] * this.m_grounds[index].Grip;
                    this.m_drag += this.m_weights[index] * this.m_grounds[index].Drag;
                    this.m_particleCount += this.m_weights[index] * this.m_grounds[index].ParticleCount;
                    this.m_dustParticleCount += this.m_weights[index] * this.m_grounds[index].DustParticleCount;
                    this.m_particleWeight += this.m_weights[index] * this.m_grounds[index].ParticleWeight;
                    this.m_particleSize += this.m_weights[index] * this.m_grounds[index].ParticleSize;
                    this.m_tint += this.m_weights[index] * this.m_grounds[index].Color;
                }
            }

            // Audio comes from the strongest channel with a ground. With no splat texture or
            // all-zero weights, the index keeps its previous value, starting at 0.
            this.m_audioGroup = this.m_grounds[this.m_dominantIndex].GroundAudio;


            if (Application.isPlaying)
                DebuggingOutput.AddOutput( "groundInfo", "Ground:\n\t Grip: " + (object) this.m_grip.ToString( "0.00") + "\n\t Drag: " + (object) this.m_drag.ToString( "0.00")) ;
            // Stamping the frame and clearing dirty makes later reads in this frame return the
            // cached values.
            this.m_lastSampleFrame = Time.frameCount;
            this.m_dirty = false;
        }
    }

    private void SampleWeights(Vector2 uv)
    {
        int channelCount = 0;
        if (this.m_hasSplatTex0)
        {
            // UV is scaled to pixels and rounded: uv (0.5, 0.25) on a 256×256 map reads pixel
            // (128, 64). GetPixel needs a CPU-readable texture.
            Color pixel = this.m_splatTex0.GetPixel(Mathf.RoundToInt(uv.x * this.m_splatTex0.width), Mathf.RoundToInt(uv.y * this.m_splatTex0.height));
            this.m_weights[0] = pixel.r;
            this.m_weights[1] = pixel.g;
            this.m_weights[2] = pixel.b;
            this.m_weights[3] = pixel.a;
            channelCount = 4;
            // The second texture is read only when the first exists; without the first, all eight
            // weights are zeroed.
            if (this.m_hasSplatTex1)
            {
                Color pixel1 = this.m_splatTex1.GetPixel(Mathf.RoundToInt(uv.x * this.m_splatTex1.width), Mathf.RoundToInt(uv.y * this.m_splatTex1.height));
                this.m_weights[4] = pixel1.r;
                this.m_weights[5] = pixel1.g;
                this.m_weights[6] = pixel1.b;
                this.m_weights[7] = pixel1.a;
                channelCount = 8;
            }
            else
            {
                // Zeroing stops weights from an earlier material from leaking into the blend.
                this.m_weights[4] = 0.0f;
                this.m_weights[5] = 0.0f;
                this.m_weights[6] = 0.0f;
                this.m_weights[7] = 0.0f;
            }
        }
        else
        {
            this.m_weights[0] = 0.0f;
            this.m_weights[1] = 0.0f;
            this.m_weights[2] = 0.0f;
            this.m_weights[3] = 0.0f;
            this.m_weights[4] = 0.0f;
            this.m_weights[5] = 0.0f;
            this.m_weights[6] = 0.0f;
            this.m_weights[7] = 0.0f;
        }
        float maxWeight = 0.0f;
        // Only channels that were actually read and hold a ground compete. Ties keep the lower
        // index, and a strict greater-than keeps the old index when all weights are zero.
        for (int index = 0; index < Mathf.Min(channelCount, this.m_grounds.Count); ++index)
        {
            if (this.m_groundValid[index] && maxWeight < this.m_weights[index])
            {
                maxWeight = this.m_weights[index];
                this.m_dominantIndex = index;
            }
        }
    }
}
