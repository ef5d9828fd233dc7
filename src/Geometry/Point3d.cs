namespace Teigha.Geometry
{
/// <summary>
/// A point in 3D space, given by its three coordinates.
/// </summary>
public struct Point3d
{
  double m_x;
  double m_y;
  double m_z;

  public Point3d(double x, double y, double z)
  {
    m_x = x;
    m_y = y;
    m_z = z;
  }

  public override string ToString()
  {
    return "(" + m_x + ", " + m_y + ", " + m_z + ")";
  }
}
}
