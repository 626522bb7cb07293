/*
 * Describes an nbX by nbY grid of Projecteur entries with an id and spacing values; the
 * constructors differ only in which of id and spacing they set.
 */
using UnityEngine;

public class MatrixInfo  {

	public int id;
	public int nbX;
	public int nbY;
	public Projecteur[,]positionProj;
	public float interDistX;
	public float interDistY;
	public bool nouveau;

	/// <summary>
	/// Without an identifier, id is -1; interDistX and interDistY stay 0 unless the last
	/// constructor is used.
	/// </summary>
	public MatrixInfo( int dimX, int dimY ){
		id = -1;
		nbX = dimX;
		nbY = dimY;
		positionProj = new Projecteur[nbX,nbY];
	}
	public MatrixInfo(int identif, int dimX, int dimY ){
		id= identif;
		nbX = dimX;
		nbY = dimY;
		positionProj = new Projecteur[nbX,nbY];
	}
	public MatrixInfo(int identif, int dimX, int dimY,float interX, float interY ){
		id= identif;
		nbX = dimX;
		nbY = dimY;
		interDistX = interX;
		interDistY = interY;
		positionProj = new Projecteur[nbX,nbY];

	}
}
