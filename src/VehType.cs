/**	The kind of vehicle that the on-screen buttons drive
**/ 
public enum VehType
{
	FourWheeler,
	TwoWheeler
}
