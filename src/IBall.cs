/*
 * Describes a ball drawn as an ellipse, with position, direction and speed, an
 * event-handler-shaped position update, and a collision event.
 */
using System;
using System.Windows;
using System.Windows.Shapes;

namespace belviVik.API {
	public interface IBall {
		Ellipse TheBall { get; set; }
	    Point Vector { get; set; }
        Point Position { get; set; }
		double Velocity { get; set; }
		void UpdatePosition(object sender, EventArgs e);
		event EventHandler XCollision;
	}
}
