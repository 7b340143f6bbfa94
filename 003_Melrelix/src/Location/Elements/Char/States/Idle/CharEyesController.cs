/*
 * Moves a character's two pupil sprites so they either rest in a fixed user-facing pose or track
 * the point given by a FollowTargetController. The pupils sit in a container renderer on the tips
 * layer that follows the character's position and rotation. Each update either copies the stored
 * eye positions or converts the target into the character's rotated frame and places each pupil
 * toward it, clamped to a circle. Mode changes run as tweens over the static vector properties.
 * The flags _lookAtUser and _followTarget choose the branch onUpdate takes.
 */
using ActionLib.Display;
using ActionLib.Engine.Core;
using ActionLib.Engine.Renderers;
using ActionLib.Motion;
using ActionLib.Motion.Properties;
using Melrelix.Bundles;
using Melrelix.Location.Abstracts;
using Melrelix.Location.Data;
using Melrelix.Physics;
using Melrelix.Utils;
using Microsoft.Xna.Framework;
using System;


#region \[ Using \] -------------------------------/

#endregion

namespace Melrelix.Location.Elements.Char.States.Idle
{
    public class CharEyesController : CharStateContext
    {
        #region \[ Constants \] ----------------------/
        private CharEntity _charEntity;
        private const int LOOK_CHANGE_DURATION = 300;
        private const int LOOK_AT_USER_TWEEN_DURATION = 300;
        #endregion

        #region \[ Properties \] ---------------------/
        /// <summary>
        /// Getter and setter pairs that let TweenUtil tween the target point and the two eye
        /// positions on this controller.
        /// </summary>
        public static readonly VectorProperty<CharEyesController> TARGET_POSITION = new VectorProperty<CharEyesController>(
            o => o.currentTargetPosition, (o, value) => o.currentTargetPosition = value);

        public static readonly VectorProperty<CharEyesController> LEFT_EYE_POSITION = new VectorProperty<CharEyesController>(
            o => o.currentLeftEyePosition, (o, value) => o.currentLeftEyePosition = value);

        public static readonly VectorProperty<CharEyesController> RIGHT_EYE_POSITION = new VectorProperty<CharEyesController>(
            o => o.currentRightEyePosition, (o, value) => o.currentRightEyePosition = value);

        /// <summary>
        /// Pupil positions used while looking at the user.
        /// </summary>
        public Vector2 leftStartPosition = new Vector2(-3, -19);
        public Vector2 rightStartPosition = new Vector2(8, -23);
        /// <summary>
        /// Centers of the circles the pupils move on while tracking a target.
        /// </summary>
        private Vector2 _leftStartOffset = new Vector2(-16, -18);
        private Vector2 _rightStartOffset = new Vector2(16, -17);
        public Vector2 currentTargetPosition;

        public Vector2 currentLeftEyePosition;
        public Vector2 currentRightEyePosition;
        private bool _followTarget;
        private bool _lookAtUser;
        private FollowTargetController _targetFollower;
        private float _leftRadius;
        private float _rightRadius;
        private Sprite _leftPupil;
        private Sprite _rightPupil;
        private bool _isActive;
        public DisplayContainerRenderer pupilsContainer;

        #endregion

        #region \[ Constructors \] -------------------/
        public CharEyesController()
        {
            _leftPupil = new Sprite(LocBundle.char_pupil);
            _rightPupil = new Sprite(LocBundle.char_pupil);
            // Each radius is the distance from a circle center to its rest position, so the user
            // pose lies on the circle. Left: (-16,-18) minus (-3,-19) is (-13,1), about 13.04.
            // Right: (16,-17) minus (8,-23) is (8,6), exactly 10.
            _leftRadius = (_leftStartOffset - leftStartPosition).Length();
            _rightRadius = (_rightStartOffset - rightStartPosition).Length();
            currentRightEyePosition = rightStartPosition;
            currentLeftEyePosition = leftStartPosition;
        }
        #endregion

        #region \[ Template methods \] ---------------/
        public FollowTargetController targetFollower
        {
            get { return _targetFollower; }
            set
            {
                // From the user pose, the pupils are tweened to the new target; otherwise the
                // target point itself is tweened there. Assigning null only clears following.
                _targetFollower = value;
                _followTarget = _targetFollower != null;
                if (value != null)
                {
                    if (_lookAtUser)
                        changeLookFromUserToTarget();
                    else
                        changeLook(value.targetPosition);
                }
            }
        }

        public bool isActive
        {
            get { return _isActive; }
            set
            {
                if (_isActive != value)
                {
                    _isActive = value;
                    // Updates run only while active, so a hidden controller does no pupil
                    // placement.
                    isUpdatable = value;
                }
            }
        }

        protected override void onInitialize()
        {
            base.onInitialize();
            // The parent must be a CharState; its entity supplies the position and rotation that
            // the pupil container follows.
            _charEntity = ((CharState)parent).charEntity;
            pupilsContainer = new DisplayContainerRenderer();
            pupilsContainer.renderPosition = _charEntity.position;
            pupilsContainer.renderRotation = _charEntity.rotation;
            pupilsContainer.layer = LocController.loc.tipsLayer;
            addComponent(pupilsContainer);
            _lookAtUser = true;
        }
        #endregion

        #region \[ Heavies \] ------------------------/

        public void onSightActivateEvent(bool isSightActive)
        {
            // Sight on hides the pupils and stops updates; sight off shows them and resumes
            // updating.
            if (!isSightActive)
            {
                addPupils();
                isActive = true;
            }
            else
            {
                removePupils();
                isActive = false;
            }
        }

        protected override void onDispose()
        {
            base.onDispose();
            _followTarget = false;
            removePupils();
        }

        protected override void onUpdate()
        {
            base.onUpdate();
            // If a tween's completion turned following back on after the follower was cleared, the
            // eyes fall back to the user branch instead of reading a null follower.
            if ((_targetFollower == null) && _followTarget)
            {
                _lookAtUser = true;
            }
            if (_lookAtUser)
            {
                // In the user branch, the pupils copy positions that lookAtUserSlowly,
                // lookAtUserImmediately or changeLookFromUserToTarget set or tween.
                _leftPupil.position = currentLeftEyePosition;
                _rightPupil.position = currentRightEyePosition;
            }
            else
            {
                // While changeLook's tween runs, following is off, so the tweened target is used
                // instead of the follower's live one.
                if (_followTarget)
                    currentTargetPosition = _targetFollower.targetPosition;
                double angleSpace = _charEntity.rotation.angle;
                //трансформация мировых координат в координаты пространства персонажа
                currentTargetPosition = Melrelix.Location.Abstracts.LocController.V(
                    currentTargetPosition.X * Math.Cos(angleSpace) + currentTargetPosition.Y * Math.Sin(angleSpace),
                    -currentTargetPosition.X * Math.Sin(angleSpace) + currentTargetPosition.Y * Math.Cos(angleSpace));
                Vector2 charPosition = _charEntity.position.vector;

                charPosition = Melrelix.Location.Abstracts.LocController.V(
                    charPosition.X * Math.Cos(angleSpace) + charPosition.Y * Math.Sin(angleSpace),
                    -charPosition.X * Math.Sin(angleSpace) + charPosition.Y * Math.Cos(angleSpace));
                // The target and the character position are rotated by the same angle. Their
                // difference is therefore the target offset in the character's own frame, matching
                // the pupil container's rotation.
                Vector2 target = currentTargetPosition - charPosition;
                Vector2 temp_vector = target - _leftStartOffset;
                float d = temp_vector.Length();
                // Atan2 takes X first, so the angle is measured from the Y axis. Sin gives X and
                // Cos gives Y below, which rebuilds the same direction.
                double angle = Math.Atan2(temp_vector.X, temp_vector.Y);

                // Example: a target 50 below the left center gives temp_vector (0,50), d 50 and
                // angle 0. The radius clamps to about 13.04, so the pupil goes to about
                // (-16,-4.96). A target closer than the radius puts the pupil on the target point
                // itself.
                float radius = d < _leftRadius ? d : _leftRadius;
                Vector2 leftPosition = Melrelix.Location.Abstracts.LocController.V(radius*Math.Sin(angle), radius*Math.Cos(angle));
                _leftPupil.position = _leftStartOffset + leftPosition; 
                
                temp_vector = target - _rightStartOffset;
                d = temp_vector.Length();

                float rightRadius = d < _rightRadius ? d : _rightRadius;
                angle = Math.Atan2(temp_vector.X, temp_vector.Y);
                Vector2 rightPosition = Melrelix.Location.Abstracts.LocController.V(rightRadius*Math.Sin(angle), rightRadius*Math.Cos(angle));
                _rightPupil.position = _rightStartOffset + rightPosition;
            }
        }

        public void onRendererChange()
        {
            // Pupils are shown only during the breathe clip, where they snap back to the user
            // pose. Any other clip stops the eye tweens and hides them.
            if (_charEntity.charState.rendererController.currentAnim == CharAnims.char_an_breathe)
            {
                addPupils();
                isActive = true;
                lookAtUserImmediately();
            }
            else
            {
                TweenUtil.removeSelfTweens(this);
                removePupils();
                isActive = false;
            }
        }

        private void removePupils()
        {
            _leftPupil.parent = null;
            _rightPupil.parent = null;
        }

        private void addPupils()
        {
            _leftPupil.parent = pupilsContainer.container;
            _rightPupil.parent = pupilsContainer.container;
            // Moves the container to index numChildren, the end of its layer's child order, each
            // time the pupils are shown.
            pupilsContainer.layer.setChildIndex(pupilsContainer.displayObject, pupilsContainer.layer.numChildren);
        }

        private void changeLook(Vector2 to)
        {
            _lookAtUser = false;
            _followTarget = false;
            TweenUtil.removeSelfTweens(this);
            // Tweens the target point over LOOK_CHANGE_DURATION; on completion, tracking switches
            // to the follower's live position.
            TweenUtil.tweenSelf(this, LOOK_CHANGE_DURATION).add(TARGET_POSITION, to).
                onComplete(() => _followTarget = true);
        }

        private void changeLookFromUserToTarget()
        {   
            TweenUtil.removeSelfTweens(this);
            // _lookAtUser stays true during this tween, so onUpdate copies the tweened eye
            // positions onto the pupils.
            _lookAtUser = true;
            _followTarget = false;
            double angleSpace = _charEntity.rotation.angle;
            //трансформация мировых координат в координаты пространства персонажа
            Vector2 tempTargetPosition = _targetFollower.targetPosition;
            tempTargetPosition = Melrelix.Location.Abstracts.LocController.V(
                tempTargetPosition.X * Math.Cos(angleSpace) + tempTargetPosition.Y * Math.Sin(angleSpace),
                -tempTargetPosition.X * Math.Sin(angleSpace) + tempTargetPosition.Y * Math.Cos(angleSpace));
            Vector2 charPosition = _charEntity.position.vector;
            charPosition = Melrelix.Location.Abstracts.LocController.V(
                charPosition.X * Math.Cos(angleSpace) + charPosition.Y * Math.Sin(angleSpace),
                -charPosition.X * Math.Sin(angleSpace) + charPosition.Y * Math.Cos(angleSpace));

            Vector2 temp_vector = (tempTargetPosition - charPosition) - _leftStartOffset;
            float d = temp_vector.Length();
            double angle = Math.Atan2(temp_vector.X, temp_vector.Y);
            float radius = d < _leftRadius ? d : _leftRadius;
            Vector2 leftPosition = Melrelix.Location.Abstracts.LocController.V(radius * Math.Sin(angle), radius * Math.Cos(angle));
            TweenUtil.tweenSelf(this, LOOK_AT_USER_TWEEN_DURATION).add(LEFT_EYE_POSITION, _leftStartOffset + leftPosition);

            temp_vector = (tempTargetPosition - charPosition) - _rightStartOffset;
            d = temp_vector.Length();
            float rightRadius = d < _rightRadius ? d : _rightRadius;
            angle = Math.Atan2(temp_vector.X, temp_vector.Y);
            Vector2 rightPosition = Melrelix.Location.Abstracts.LocController.V(rightRadius * Math.Sin(angle), rightRadius * Math.Cos(angle));
            // Only the right-eye tween carries the completion. Both tweens run for the same
            // duration, and its end switches onUpdate to live tracking.
            TweenUtil.tweenSelf(this, LOOK_AT_USER_TWEEN_DURATION).add(RIGHT_EYE_POSITION, _rightStartOffset + rightPosition).
                onComplete(() =>
                    {
                        _lookAtUser = false;
                        _followTarget = true;
                    });
        }

        public void lookAtUserSlowly()
        {
            TweenUtil.removeSelfTweens(this);
            _lookAtUser = true;
            _followTarget = false;
            // Starting from where the pupils are now lets the tween begin without a jump, even
            // from a tracking pose.
            currentLeftEyePosition = _leftPupil.position;
            currentRightEyePosition = _rightPupil.position;
            TweenUtil.tweenSelf(this, LOOK_AT_USER_TWEEN_DURATION).add(LEFT_EYE_POSITION, leftStartPosition);
            TweenUtil.tweenSelf(this, LOOK_AT_USER_TWEEN_DURATION).add(RIGHT_EYE_POSITION, rightStartPosition);
        }

        public void lookAtUserImmediately()
        {
            // Sets both the stored and the displayed positions, so the next update keeps the
            // pupils in the user pose.
            TweenUtil.removeSelfTweens(this);
            _lookAtUser = true;
            _followTarget = false;
            currentLeftEyePosition = leftStartPosition;
            _leftPupil.position = currentLeftEyePosition;
            currentRightEyePosition = rightStartPosition;
            _rightPupil.position = currentRightEyePosition;
        }


        #endregion
    }
}
