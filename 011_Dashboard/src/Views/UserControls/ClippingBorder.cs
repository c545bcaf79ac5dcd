/*
 * Border that clips its child to the border's rounded inside. Each render sets the child's Clip to
 * a reused rectangle geometry sized to the child. When the child is replaced, the outgoing child
 * gets back the local clip it had before being added.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Dashboard.Views.UserControls
{
	public class ClippingBorder : Border
	{
		object _oldClip;
		RectangleGeometry _clipRect = new RectangleGeometry();

		protected override void OnRender(DrawingContext dc)
		{
			OnApplyChildClip();
			base.OnRender(dc);
		}

		public override UIElement Child
		{
			get { return base.Child; }
			set
			{
				if (Child != value)
				{
					// Remove and restore any old clip.
					if (Child != null)
					{
						Child.SetValue(Border.ClipProperty, _oldClip);
					}

					// Store any new clip.
					if (value != null)
					{
						_oldClip = value.ReadLocalValue(Border.ClipProperty);
					}
					else
					{
						_oldClip = null;
					}

					base.Child = value;
				}
			}
		}

		protected virtual void OnApplyChildClip()
		{
			UIElement child = this.Child;
			if (child != null)
			{
				// Apply clip rectangle.
				RectangleGeometry clip = _clipRect;
				// Example: TopLeft radius 10 and left thickness 4 give 10 − 2 = 8. A thickness of
				// 30 would give −5, which is clamped to 0.
				clip.RadiusY = clip.RadiusX = Math.Max(0.0, this.CornerRadius.TopLeft - this.BorderThickness.Left * 0.5);
				clip.Rect = new Rect(child.RenderSize);
				child.Clip = clip;
			}
		}
	}
}
