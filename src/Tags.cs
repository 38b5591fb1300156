/// <summary>
/// The tags of the level's objects, each named as it is written.
/// </summary>
public static class Tags
{
	public const string guy = "guy";
	public const string guy_parts = "guy_parts";
	public const string guy_hand = "guy_hand";
	/// <summary>
	/// FadeScreen reads nextLevelName from the GuyConfigGUI on the object with this tag.
	/// </summary>
	public const string guy_config = "guy_config";
	public const string bullet = "bullet";
	public const string enemy_friendly = "enemy_friendly";
	public const string enemy_spider = "enemy_spider";
	public const string box_laser_kill = "box_laser_kill";
	public const string yello_wall = "yello_wall";
	public const string saw = "saw";
	public const string ray_kill = "ray_kill";
	/// <summary>
	/// A line whose ray first hits a collider with this tag does not catch: Guy.Throw shows the
	/// hand's sparks, as it does for a miss.
	/// </summary>
	public const string not_shoot_wall = "not_shoot_wall";
	public const string moving_physic_obj = "moving_physic_obj";
	public const string finish_level = "finish_level";
	public const string time_stat = "time_stat";
	public const string finger_controller = "finger_controller";
	public const string pause = "pause";
	public const string fade = "fade";
	public const string clear = "clear";
}
