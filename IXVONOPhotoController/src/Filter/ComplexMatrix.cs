/*
 * Holds thirty integer coefficients in six rows of five, named by row digit then column digit,
 * plus an Offset and a Scale. Scale starts at 1 and every other field starts at 0.
 */
namespace IXVONO.PhotoController.Filter
{
internal class ComplexMatrix
{
	
	public int Param00;
	public int Param01;
	public int Param02;
	public int Param03;
	public int Param04;

	public int Param10;
	public int Param11;
	public int Param12;
	public int Param13;
	public int Param14;

	public int Param20;
	public int Param21;
	public int Param22;
	public int Param23;
	public int Param24;
	
	public int Param30;
	public int Param31;
	public int Param32;
	public int Param33;
	public int Param34;
	
	public int Param40;
	public int Param41;
	public int Param42;
	public int Param43;
	public int Param44;
	
	public int Param50;
	public int Param51;
	public int Param52;
	public int Param53;
	public int Param54;
	
	public int Offset;
	public int Scale=1;

	/// <summary>
	/// Sets all thirty coefficients to one value and leaves Offset and Scale unchanged.
	/// </summary>
	public void SetAll(int nVal)
	{
		Param00=Param01=Param02=Param03=Param04=
			Param10=Param11=Param12=Param13=Param14=
			Param20=Param21=Param22=Param23=Param24=
			Param30=Param31=Param32=Param33=Param34=
			Param40=Param41=Param42=Param43=Param44= 
			Param50=Param51=Param52=Param53=Param54= nVal;
	}
}
}
