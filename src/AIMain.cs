// The radar mission's AI car: RadarMain calls only ForceFinnish, which AICarController has.
public class AIMain : AICarController
{
}
