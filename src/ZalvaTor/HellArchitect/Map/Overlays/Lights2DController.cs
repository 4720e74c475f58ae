/*
 * Turns 2D lights into diamond-shaped tile overlays and uses them to score how lit each character
 * is. Animated lights register with Lights2DController and the lights manager when enabled, and
 * unregister when disabled. The controller keeps one tiles group per light, paired by index with
 * overlayObjects, and sums each character's light points on every fixed update. When the lights
 * manager reports a power change, it rebuilds all groups scaled by power.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

namespace ZalvaTor.HellArchitect.Map.Overlays
{
    public class BaseLight2d : BaseComponentCacheBehaviour
    {
        protected Light2D light2D;
        /// <summary>
        /// Outer radius read at init; the base that animation offsets are added to.
        /// </summary>
        protected float initRadius;
        protected LightsManager _lightsManager;

        #region MonoBehaviour Implementation

        public virtual void init()
        {
            light2D = GetComponent<Light2D>();
            initRadius = light2D.pointLightOuterRadius;

            _lightsManager = GlobalDataContainer.It.LightsManager;
        }

        #endregion

        #region ITileUpdate Implementation

        public virtual void onUpdate(float delta) { }

        #endregion

        /// <summary>
        /// Returns 0 until init has found a Light2D.
        /// </summary>
        public virtual float getCurrentLightRadius()
        {
            if (light2D == null)
            {
                return 0;
            }
            return light2D.pointLightOuterRadius;
        }

        public virtual void setCurrentLightRadius(float r)
        {
            if (light2D)
            {
                light2D.pointLightOuterRadius = r;
            }
        }
    }

    public class LightSizeAnimation : BaseLight2d
    {
        public AnimationCurve scaleAnim;
        public float speed = 1;
        private float timer;
        private Lights2DController lightController;

        /// <summary>
        /// Fetches the controller before base.init, then registers this light as an overlay and
        /// with the lights manager, which needs the light2D that base.init sets.
        /// </summary>
        public override void init()
        {
            lightController = GlobalDataContainer.It.lightsController;
            base.init();
            lightController.AddOverlay(this);
            _lightsManager.RegisterLight(light2D);
        }

        /// <summary>
        /// init runs on every enable, so initRadius is read again each time from the light's
        /// current radius.
        /// </summary>
        void OnEnable()
        {
            init();
            light2D.intensity = GlobalDataContainer.It.LightsManager.CalculateIntensity(light2D);
        }

        void OnDisable()
        {
            lightController.RemoveOverlay(this);
            _lightsManager.UnregisterLight(light2D);
        }

        public override void onUpdate(float delta)
        {
            base.onUpdate(delta);
            // The radius becomes initRadius plus the curve value at the scaled timer, e.g.
            // initRadius 3 and curve value 0.5 give 3.5.
            timer += delta * speed;
            float newRadiusMultiplier = scaleAnim.Evaluate(timer);
            setCurrentLightRadius(initRadius + newRadiusMultiplier);
        }
    }

    public class Lights2DController : GenericOverlayController<BaseLight2d>
    {
        public Sprite overlayLightSprite;

        public int sortingOrder = 1000;
        /// <summary>
        /// True only while RecalculateLights rebuilds, so only those rebuilds scale radii by light
        /// power.
        /// </summary>
        private bool _considerLightPower;
        /// <summary>
        /// Every registered light, held once each; unlike overlayObjects it survives
        /// RecalculateLights and is the list that method rebuilds from.
        /// </summary>
        private List<BaseLight2d> _lights = new List<BaseLight2d>();


        /// <summary>
        /// Skips the base init, so no overlays are built from map objects; lights arrive only
        /// through AddOverlay.
        /// </summary>
        public override void init()
        {
            setAllTilesVisibility(false);
        }

        public override void onFixedUpdate(float fixedDelta)
        {
            base.onFixedUpdate(fixedDelta);
            CharactersManager charsMgr = GlobalDataContainer.It.charsMgr;
            global::Character ch = null;
            for (int i = 0; i < charsMgr.characters.Count; i++)
            {
                ch = charsMgr.characters[i];
                computeLightsFor(ch);
            }
        }

        protected override CharacterModifier getModifier()
        {
            return GlobalDataContainer.It.mainSettings.modifiersData.inLight;
        }

        /// <summary>
        /// Sums the contributions of every light whose tiles group contains the character and
        /// stores the total in LightPoints.
        /// </summary>
        private void computeLightsFor(global::Character ch)
        {
            Vector2 chPos = ch.transformCached.position;
            float lightPoints = 0;
            for (int i = 0; i < overlayObjects.Count; i++)
            {
                lightPoints += isCharacterInside(ch, overlays[i], overlayObjects[i]);
            }

            ch.LightPoints = lightPoints;
        }

        public float isCharacterInside(global::Character ch, OverlayTilesGroup overlayTiles, BaseLight2d light)
        {
            Vector2Int chPos = ch.stateController.CurrentMapPosition;
            if (overlayTiles.IsInside(chPos))
            {
                // The contribution falls linearly with distance from the light, e.g. radius 4
                // gives 0.75 at distance 1 and 0 at distance 4.
                return 1 - Vector2.Distance(chPos, light.transformCached.position) / light.getCurrentLightRadius();
            }

            return 0;
        }

        protected override List<BaseLight2d> getCurrentMapObjects()
        {
            return new List<BaseLight2d>();
        }

        public override void AddOverlay(BaseLight2d obj, string constructionName = "")
        {
            if (!_lights.Contains(obj))
            {
                _lights.Add(obj);
            }
            
            float lightRadius = obj.getCurrentLightRadius();
            // During a power rebuild the radius is scaled, e.g. radius 6 at 0.5 power gives 3.
            if (_considerLightPower)
            {
                lightRadius = obj.getCurrentLightRadius() * GlobalDataContainer.It.LightsManager.CurrentPowerPercentage;
            }


            Vector2 centerPoint = Vector2.zero;
            GameObject constrictObj = obj.gameObject;
            Transform mainObject = obj.transformCached.parent ? obj.transformCached.parent.parent : null;//>>>> Dig out from Overlay and OverlayTypeChild
            // When the light's grandparent carries a ConstructionObject, the overlay is centered
            // on the construction and anchored to its object instead of the light's.
            if (mainObject)
            {
                ConstructionObject construction = mainObject.GetComponentCached<ConstructionObject>(false);
                if (construction != null)
                {
                    centerPoint = construction.construct.centerPoint;
                    constrictObj = construction.gameObject;
                }
            }


            // The object and its group are appended together so their indexes stay paired for
            // computeLightsFor and RemoveOverlay.
            overlayObjects.Add(obj);
            var overlayTiles = GetTilesGroup();
            overlayTiles.overlayName = "OverlayTile_Light_" + obj.name;
            createOverlay(ref overlayTiles, constrictObj, lightRadius, centerPoint, overlaySprite, string.Empty);
            overlayTiles.SetShow(overlaysOn);
            overlays.Add(overlayTiles);
        }

        protected override bool IsInOverlayType(BaseLight2d construction)
        {
            return true;
        }

        public override void RemoveOverlay(BaseLight2d construction)
        {
            base.RemoveOverlay(construction);
            if (_lights.Contains(construction))
            {
                _lights.Remove(construction);
            }
        }

        void OnEnable()
        {
            // Subscribes to a static event; the matching unsubscribe in OnDisable stops the event
            // from calling into a disabled controller.
            LightsManager.OnLightPowerChanged += RecalculateLights;
        }

        void OnDisable()
        {
            LightsManager.OnLightPowerChanged -= RecalculateLights;
        }

        private void RecalculateLights(float newLightPower)
        {
            // Returns every group's tiles and pointers, empties both paired lists, then rebuilds
            // each known light with power scaling on, and turns scaling off afterwards.
            foreach (OverlayTilesGroup overlay in overlays)
            {
                overlay.Clear();
            }
            overlays.Clear();
            overlayObjects.Clear();
            _considerLightPower = true;
            foreach (BaseLight2d light in _lights)
            {
                AddOverlay(light);
            }
            _considerLightPower = false;
        }
    }
}
