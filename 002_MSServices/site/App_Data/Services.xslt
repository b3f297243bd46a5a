<?xml version="1.0" encoding="utf-8"?>
<!-- The XSLT definition generator's profile: lists the configuration's services and their atoms. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" />
  <xsl:template match="/">
    <html>
      <body>
        <xsl:for-each select="configuration/BriteZaConfiguration/serviceProviders/add">
          <h1><xsl:value-of select="@name" /></h1>
          <p><xsl:value-of select="@description" /></p>
          <ul>
            <xsl:for-each select="atoms/add">
              <li><xsl:value-of select="@name" />: <xsl:value-of select="@description" /></li>
            </xsl:for-each>
          </ul>
        </xsl:for-each>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
