/*
 * Runs three storyboards taken from the control's XAML resources against whatever element a caller
 * passes in: a zoom, a background colour shift and an opacity fade. The constructor caches each
 * storyboard's start and end key frames. Each public method writes new values into those frames,
 * points the storyboard at the target and calls Begin. A lock flag per animation makes repeat
 * calls return early until the matching Completed handler unsubscribes itself, clears the flag and
 * raises the completion event. When a zoom completes, its end scales are copied into the start
 * frames, so the next zoom begins where the last one ended.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace belviVik.API.Animation {
	/// <summary>
	/// Interaction logic for animation.xaml
	/// </summary>
	public partial class animation : UserControl
	{
		/// <summary>
		/// Each flag is set when its animation begins and is cleared only in that animation's
		/// Completed handler. Both zoom flags are cleared together because the two zoom methods
		/// share one storyboard.
		/// </summary>
		private bool _colorShiftLock;
		private bool _fadeLock;
		private bool _zoomAbsoluteLock;
		private bool _zoomRelativeLock;

		private readonly Storyboard animZoom;
		private readonly Storyboard animColorShift;
		private readonly Storyboard animFade;
		/// <summary>
		/// These key frames are held by reference and rewritten in place before each Begin. Index 0
		/// of each animation is the start frame and index 1 is the end frame.
		/// </summary>
		private readonly SplineDoubleKeyFrame kf_animZoomOut_startXScale;
		private readonly SplineDoubleKeyFrame kf_animZoomOut_endXScale;
		private readonly SplineDoubleKeyFrame kf_animZoomOut_startYScale;
		private readonly SplineDoubleKeyFrame kf_animZoomOut_endYScale;
		private readonly SplineColorKeyFrame kf_animColorShift_startColor;
		private readonly SplineColorKeyFrame kf_animColorShift_endColor;
		private readonly SplineDoubleKeyFrame kf_animFade_startOpacity;
		private readonly SplineDoubleKeyFrame kf_animFade_endOpacity;

		public animation()
		{
			InitializeComponent();
			// These casts and indexes require resources with these keys, child animations in this
			// order and spline key frames at indexes 0 and 1. If any of these is missing,
			// construction throws.
			animZoom = (Storyboard)Resources["animZoom"];
			animColorShift = (Storyboard)Resources["animColorShift"];
			animFade = (Storyboard)Resources["animFade"];
			var zoomX = (DoubleAnimationUsingKeyFrames)animZoom.Children[0];
			var zoomY = (DoubleAnimationUsingKeyFrames)animZoom.Children[1];
			var color = (ColorAnimationUsingKeyFrames)animColorShift.Children[0];
			var fade = (DoubleAnimationUsingKeyFrames)animFade.Children[0];
			kf_animZoomOut_startXScale = (SplineDoubleKeyFrame)zoomX.KeyFrames[0];
			kf_animZoomOut_endXScale = (SplineDoubleKeyFrame)zoomX.KeyFrames[1];
			kf_animZoomOut_startYScale = (SplineDoubleKeyFrame)zoomY.KeyFrames[0];
			kf_animZoomOut_endYScale = (SplineDoubleKeyFrame)zoomY.KeyFrames[1];
			kf_animColorShift_startColor = (SplineColorKeyFrame)color.KeyFrames[0];
			kf_animColorShift_endColor = (SplineColorKeyFrame)color.KeyFrames[1];
			kf_animFade_startOpacity = (SplineDoubleKeyFrame)fade.KeyFrames[0];
			kf_animFade_endOpacity = (SplineDoubleKeyFrame)fade.KeyFrames[1];
		}

		public event EventHandler ColorShiftAnimationComplete;

		public event EventHandler ZoomComplete;

		public event EventHandler FadeComplete;

		public void ZoomRelative(UIElement c, double relativeScale) {
			if (_zoomRelativeLock) return;
			_zoomRelativeLock = true;

			Initialize(animZoom, c);

			// The start frames hold the scale reached by the last completed zoom, so relative
			// zooms compound. From 1.0, a call with 0.5 ends at 0.5, and a following call with 2
			// ends back at 1.0.
			kf_animZoomOut_endXScale.Value = kf_animZoomOut_startXScale.Value * relativeScale;
			kf_animZoomOut_endYScale.Value = kf_animZoomOut_startYScale.Value * relativeScale;

			// Removed first, so a zoom that restarts the other still has one subscription; the
			// handler removes itself on completion.
			animZoom.Completed -= animZoom_Completed;
			animZoom.Completed += animZoom_Completed;

			Storyboard.SetTarget(animZoom, c);
			animZoom.Begin();
		}

		public void ZoomAbsolute(UIElement c, double absoluteScale) {
			if (_zoomAbsoluteLock) return;
			_zoomAbsoluteLock = true;

			Initialize(animZoom, c);

			// Only the end frames change, so an absolute zoom still starts from the last completed
			// scale.
			kf_animZoomOut_endXScale.Value = kf_animZoomOut_endYScale.Value = absoluteScale;

			animZoom.Completed -= animZoom_Completed;
			animZoom.Completed += animZoom_Completed;

			Storyboard.SetTarget(animZoom, c);
			animZoom.Begin();
		}

		public void ColorShift(Panel c, Color nextColor, int DurationInMilliseconds) {
			if (_colorShiftLock) return;
			if (animColorShift.GetCurrentState() != ClockState.Stopped) animColorShift.Stop();
			_colorShiftLock = true;

			// The handler removes itself on completion, so each shift runs it once.
			animColorShift.Completed += animColorShift_Completed;
			Storyboard.SetTarget(animColorShift, c);
			// The panel's background must be a non-null SolidColorBrush, or this line throws.
			kf_animColorShift_startColor.Value = ((SolidColorBrush)c.Background).Color;
			kf_animColorShift_endColor.Value = nextColor;
			// The end colour is reached this long after Begin, so 1500 gives a 1.5 second shift.
			kf_animColorShift_endColor.KeyTime = KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 0, DurationInMilliseconds));
			animColorShift.Begin();
		}

		public void Fade(UIElement c, double startOpacity, double finishOpacity, TimeSpan Duration) {
			if (_fadeLock) return;
			if (animFade.GetCurrentState() != ClockState.Stopped) animFade.Stop();
			_fadeLock = true;

			animFade.Completed += animFade_Completed;
			Storyboard.SetTarget(animFade, c);
			kf_animFade_startOpacity.Value = startOpacity;
			kf_animFade_endOpacity.Value = finishOpacity;
			kf_animFade_endOpacity.KeyTime = Duration;
			animFade.Begin();
		}

		public void OnZoomComplete(EventArgs e) {
			if (ZoomComplete != null)
				ZoomComplete(this, e);
		}

		public void OnColorShiftAnimationComplete(EventArgs e) {
			if (ColorShiftAnimationComplete != null)
				ColorShiftAnimationComplete(this, e);
		}

		private void animZoom_Completed(object sender, EventArgs e) {
			animZoom.Completed -= animZoom_Completed;

			kf_animZoomOut_startXScale.Value = kf_animZoomOut_endXScale.Value;
			kf_animZoomOut_startYScale.Value = kf_animZoomOut_endYScale.Value;

			// The locks are cleared before the event is raised, so a ZoomComplete handler can
			// start another zoom.
			_zoomRelativeLock = false;
			_zoomAbsoluteLock = false;

			OnZoomComplete(new EventArgs());
		}

		private void animFade_Completed(object sender, EventArgs e) {
			// Stopping releases the animated value, so the end opacity is then kept as the base
			// value.
			animFade.Stop();
			((UIElement)Storyboard.GetTarget(animFade)).Opacity = kf_animFade_endOpacity.Value;
			animFade.Completed -= animFade_Completed;
			_fadeLock = false;

			if (FadeComplete != null) FadeComplete(this, new EventArgs());
		}

		private void animColorShift_Completed(object sender, EventArgs e) {
			animColorShift.Stop();
			((Panel)Storyboard.GetTarget(animColorShift)).Background = new SolidColorBrush(kf_animColorShift_endColor.Value);
			animColorShift.Completed -= animColorShift_Completed;
			_colorShiftLock = false;

			OnColorShiftAnimationComplete(new EventArgs());
		}

		private static void Initialize(Storyboard sb, UIElement c) {
			// Stopping first lets Begin restart a zoom that is still running. The element's
			// previous RenderTransform is then replaced by a fresh group, and the 0.5, 0.5 origin
			// makes scaling happen about its centre.
			if (sb.GetCurrentState() != ClockState.Stopped) sb.Stop();

			TransformGroup tg = new TransformGroup();

			tg.Children.Add(new ScaleTransform());
			tg.Children.Add(new SkewTransform());
			tg.Children.Add(new RotateTransform());
			tg.Children.Add(new TranslateTransform());

			c.RenderTransform = tg;
			c.RenderTransformOrigin = new Point(0.5, 0.5);
		}
	}
}
