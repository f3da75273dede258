/// <summary>
/// Lists car parameter kinds; Unknown comes first, so it is the default value.
/// </summary>
public enum ParamCarType { Unknown, SpeedCar, EjectPower }
