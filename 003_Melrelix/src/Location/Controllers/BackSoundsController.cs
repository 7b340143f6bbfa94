/*
 * Plays random ambient sounds at random intervals. The constructor chooses between two weighted
 * sound sets, one for the location and one for the lab. Each update counts a frame down; when the
 * count passes zero, it draws a sound from the weighted pool, plays it, and restarts the countdown
 * from a random time between 5000 and 10000, converted to frames. On dispose, every sound in the
 * chosen set is faded out.
 */
using ActionLib.Common.Utils;
using ActionLib.Display;
using Melrelix.Bundles;
using ActionLib.Engine.Resources;
using Melrelix.Location.Abstracts;
using System.Collections.Generic;

namespace Melrelix.Location.Controllers
{
    public class BackSoundsController : LocController
    {
        private const int MIN_SOUND_PERIOD = 5000;
        private const int MAX_SOUND_PERIOD = 10000;

        private WeightPool<SoundResource> _backSounds;
        private Dictionary<SoundResource, int> _backSoundsDictionary;
        private int _time;

        public BackSoundsController(bool isLocation = true)
        {

            // In this set, cricket carries 25 of the 75 total weight, more than twice the weight
            // of any other sound.
            Dictionary<SoundResource, int> locationSoundDictionary = new Dictionary<SoundResource, int>() {
				{SoundRes.dog,   10},
				{SoundRes.cricket,25},
				{SoundRes.dog_2, 10},
				{SoundRes.dog_3, 10},
				{SoundRes.night_bird, 10},
				{SoundRes.night_insect, 10}
			};

            WeightPool<SoundResource> locationSounds = new WeightPool<SoundResource>(locationSoundDictionary);

            Dictionary<SoundResource, int> labSoundDictionary = new Dictionary<SoundResource, int>() {
				{SoundRes.dog,   10},
				{SoundRes.cricket,25},
				{SoundRes.dog_2, 10},
				{SoundRes.dog_3, 10},
			};

            WeightPool<SoundResource> labSounds = new WeightPool<SoundResource>(labSoundDictionary);

            _backSounds = isLocation ? locationSounds : labSounds;
            // The dictionary is kept alongside the pool so onDispose can enumerate every sound
            // that may be playing.
            _backSoundsDictionary = isLocation ? locationSoundDictionary : labSoundDictionary;

        }

        protected override void onInitialize()
        {
            base.onInitialize();

            isUpdatable = true;

            setRandomTime();
        }

        protected override void onDispose()
        {
            base.onDispose();

            foreach (var item in _backSoundsDictionary)
            {
               SoundHelper.fadeOutAndStop(item.Key, 200);
            }
            
        }

        protected void setRandomTime()
        {
            int time = RandomUtil.randomInt(MIN_SOUND_PERIOD, MAX_SOUND_PERIOD);
            _time = Stage.timeToFrames(time);
        }

        protected override void onUpdate()
        {
            base.onUpdate();

            // The sound fires only once the count drops below zero, so a countdown of N frames
            // gives N+1 updates before the next sound.
            _time--;
            if (_time < 0)
            {
                setRandomTime();

                SoundResource sound = _backSounds.acquireObject();
                SoundHelper.playLong(sound, false);
            }
        }
    }
}
