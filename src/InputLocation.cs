/// <summary>
/// Three input locations; default(InputLocation) is SampleLocation, value zero.
/// </summary>
internal enum InputLocation { SampleLocation, TestLocation, FileLocation }
