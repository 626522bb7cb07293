/*
 * Holds a matrix id and its nbX by nbY size together with two spacing values, xx and yy.
 */
using System.IO.Ports;
using UnityEngine;

public class tmpEcartMat {

	public float xx;
	public float yy;
	public int nbX;
	public int nbY;
	public int id;

	public tmpEcartMat(){}

	public tmpEcartMat(int identif, float x, float y, int nx, int ny){
		id = identif;
		xx = x;
		yy = y;
		nbX = nx;
		nbY = ny;
	}
}
