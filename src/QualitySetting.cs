/// <summary>
/// A device quality level kept as one static setting, High unless changed.
/// </summary>
public enum DeviceQualityLevel { Low, Middle, High }

public static class QualitySetting {
	public static DeviceQualityLevel deviceQualityLevel = DeviceQualityLevel.High;
}
