/// <summary>
/// Boss fire patterns: one shot, a 5-way fan, a 6-way ring, a 12-shot circle, a 9-shot spray and a laser.
/// </summary>
public enum BossFireType {
	nomal,
	five,
	six,
	circle,
	two,
	laser
}
