/*
 * Starts and stops every particle system under the nearest ancestor EffectSettings whenever that
 * component's IsVisible flag changes. Start searches upward for the component, then caches its
 * particle systems and its visibility at that moment. Update compares the current flag with last
 * frame's value, so Play and Stop run only on a change and not on every frame.
 */
using UnityEngine;

public class FadeInOutParticles : MonoBehaviour
{
    private EffectSettings effectSettings;
    private ParticleSystem [] particles;
    private bool oldVisibleStat;

    /// <summary>
    /// The search starts at the parent and climbs one level per call, so an EffectSettings on this
    /// object itself is not found. The field stays unset if no ancestor has one.
    /// </summary>
    private void GetEffectSettingsComponent(Transform tr)
    {
        var parentTransform = tr.parent;
        if (parentTransform != null)
        {
            var effectSettings = parentTransform.GetComponent<EffectSettings>();
            if (effectSettings == null)
            {
                GetEffectSettingsComponent(parentTransform.transform);
            }else this.effectSettings = effectSettings;
        }
    }

    void Start()
    {
        GetEffectSettingsComponent(transform);
        // Particle systems are gathered from the whole effect's hierarchy, not only from this
        // object's children.
        particles = this.effectSettings.GetComponentsInChildren<ParticleSystem>();
        oldVisibleStat = this.effectSettings.IsVisible;
    }

    void Update()
    {
        if (this.effectSettings.IsVisible != oldVisibleStat)
        {
            if (this.effectSettings.IsVisible)
            {
                foreach (var particle in particles)
                {
                    if (this.effectSettings.IsVisible)
                    {
                        particle.Play();
                        particle.enableEmission = true;
                    }
                }

            }
            else
            {
                foreach (var particle in particles)
                {
                    if (!this.effectSettings.IsVisible)
                    {
                        particle.Stop();
                        particle.enableEmission = false;
                    }
                }
            }
        }

        // The flag is stored on every frame, so each change triggers Play or Stop only once.
        oldVisibleStat = this.effectSettings.IsVisible;
    }
}
